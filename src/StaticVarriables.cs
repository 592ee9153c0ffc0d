/*
 * Global statics: a gold count and five hero levels starting at 1.
 */
using UnityEngine;

public class StaticVarriables
{


    public static int gold;
    public static int[] levelHero = new int[] { 1,1,1,1,1};
}
