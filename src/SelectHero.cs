/*
 * Holds lstSelectHero, a public list of ints that starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectHero : MonoBehaviour
{
   public List<int> lstSelectHero = new List<int>();
}
