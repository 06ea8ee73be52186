/*
 * Forces a full garbage collection once every frameFreq frames while enabled.
 */
using System;
using UnityEngine;

class GarbageCollectManager : MonoBehaviour
{
		public int frameFreq = 30;
	
		void Update ()
		{
				// A frameFreq of zero makes the modulo throw a DivideByZeroException on every
				// frame.
				if (Time.frameCount % frameFreq == 0) {
						System.GC.Collect ();
				}
		}
}
