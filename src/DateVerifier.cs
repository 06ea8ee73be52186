/*
 * Defines a component whose Awake hook runs no code.
 */
using UnityEngine;

public class DateVerifier : MonoBehaviour
{
		void Awake ()
		{
		}
}
