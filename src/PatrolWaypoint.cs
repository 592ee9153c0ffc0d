/*
 * Holds inspector-editable stop probability, duration and duration variation for one waypoint.
 */
using UnityEngine;

	public class PatrolWaypoint : MonoBehaviour
	{
		
		public float StopProbability = 0.5f; 
		
		public float StopDuration = 3f;
		
		public float StopDurationVariation = 2f;
		
	}
