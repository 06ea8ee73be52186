/*
 * Holds one reusable explosion effect per kind and plays it at a requested position. Start caches
 * each effect's transform and EsplosioneScript, so Start must run before any Esplodi call. Each
 * Esplodi method moves its single effect and triggers it, so a new call relocates an effect that
 * may still be mid-burst. StopToKillMe destroys all six effect objects.
 */
using UnityEngine;

public class GestoreEsplosioni : MonoBehaviour {
	
	public GameObject sangue;
	public GameObject ghiaccio;
	public GameObject lava;
	public GameObject fire;
	public GameObject pietraGialla;
	public GameObject fumo;
	
	private Transform sangue_trans;
	private Transform ghiaccio_trans;
	private Transform lava_trans;
	private Transform fire_trans;
	private Transform fumo_trans;
	private Transform pietraGialla_trans;
	
	private EsplosioneScript sangue_script;
	private EsplosioneScript ghiaccio_script;
	private EsplosioneScript lava_script;
	private EsplosioneScript fire_script;
	private EsplosioneScript pietraGialla_script;
	private EsplosioneScript fumo_script;
	
	// Use this for initialization
	public void  Start (){
		sangue_script= sangue.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		sangue_trans = sangue.transform;
		
		ghiaccio_script= ghiaccio.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		ghiaccio_trans = ghiaccio.transform;
		
		lava_script= lava.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		lava_trans = lava.transform;
		
		fire_script= fire.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		fire_trans = fire.transform;
		
		pietraGialla_script= pietraGialla.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		pietraGialla_trans = pietraGialla.transform;
		
		fumo_script= fumo.GetComponent(typeof(EsplosioneScript)) as EsplosioneScript;
		fumo_trans = fumo.transform;
	}
	
	public  void EsplodiSangue ( Vector3 posNuova  ) {
		
		sangue_trans.position= posNuova;
		
		sangue_script.Esplodi();
	}
	
	public  void  EsplodiGhiaccio (   Vector3 posNuova  ) {
		ghiaccio_trans.position= posNuova;
		ghiaccio_script.Esplodi();
	}
	
	public  void  EsplodiLava (  Vector3 posNuova ){
		lava_trans.position= posNuova;
		Vector3 lavaPos = lava_trans.position;
		// The lava effect is pushed 0.3 along z. pietraGialla then plays at the unshifted
		// position, so every lava explosion triggers two effects.
		lavaPos.z=lavaPos.z+0.3f;
		lava_trans.position = lavaPos;
		
		lava_script.Esplodi();
		
		pietraGialla_trans.position= posNuova;
		pietraGialla_script.Esplodi();
	}
	
	public  void  EsplodiFire (   Vector3 posNuova  ){
		
		fire_trans.position= posNuova;
		fire_script.Esplodi();
	}
	
	
	public  void  EsplodiFumo (   Vector3 posNuova  ){
		
		fumo_trans.position= posNuova;
		fumo_script.Esplodi();
	}
	
	
	
	public  void StopToKillMe () 
	{
		// Only the effect objects are destroyed; this manager stays alive, and any later Esplodi
		// call would reference destroyed objects.
		Destroy(sangue);
		Destroy(ghiaccio);
		Destroy(lava);
		Destroy(fire);
		Destroy(pietraGialla);
		Destroy(fumo);
	} 
	
}
