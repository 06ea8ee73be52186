/*
 * Logs the assigned source at Start and, if there is one, plays it on a loop from that moment.
 */
using UnityEngine;

[System.Serializable]
public class SfxEnemyPlayer : MonoBehaviour {

	public AudioSource sfxColpito;

	public virtual void Start ()
	{
		Debug.Log("_________________________________________-sfxColpito " + sfxColpito);
		if(sfxColpito)
		{
			sfxColpito.loop = true;
			sfxColpito.Play();
		}
	}
	
}
