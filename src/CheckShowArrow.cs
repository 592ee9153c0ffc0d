/*
 * Unity component with empty Start and Update, so it does nothing.
 */
using UnityEngine;

public class CheckShowArrow : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
