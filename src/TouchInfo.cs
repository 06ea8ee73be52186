/*
 * Plain class holding a touch position, a swipe-complete flag and a start time.
 */
using UnityEngine;

public class TouchInfo
{
		public Vector2 touchPosition;
		public bool swipeComplete;
		public float timeSwipeStarted;
}
