/*
 * Component that only carries an editable text note; Start and Main are empty.
 */
using UnityEngine;

[System.Serializable]
public class NotaBene : MonoBehaviour {
	
	public string nota = "MESSO 511 per il pixel SPORCO sopra";
	
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	public virtual void  Main () {
	
	}
}
