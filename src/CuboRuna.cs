/*
 * Handles a rune pickup. checkMe collects it when the finger object comes close enough in the XY
 * plane. Hitted collects it directly. Both paths move it to GameStats.posLontano and report its id
 * through HudManager.SegnaRuna.
 */
using UnityEngine;

public class CuboRuna : MonoBehaviour {
	
	public int id;
	
	private Transform myTrans;
	
	public GameObject hud_gObj;
	private HudManager hudMan;
	
	//boolean
    //----------------------------
	public bool toccato;
	public GameObject dito;
	//----------------------------
	public int valore;
	
	public bool taken;
	
	// Use this for initialization
	void Start () {
		myTrans = transform;
		hudMan = hud_gObj.GetComponent<HudManager>();
	}
	
	public void TimeToDetect()
	{
		if(GameStats.mossa_swipeRuna)
		{
			taken = false;
		}
		else
		{
		}
	}
	
	public void checkMe()
	{
		// Only X and Y are compared, so depth differences between the finger and the rune are
		// ignored.
		float a = dito.transform.position.x - myTrans.position.x;
		float b = dito.transform.position.y - myTrans.position.y;
		float c = a*a + b*b;
		
		// The squared distance is compared, so no square root is needed. For example, offsets of 3
		// and 2 give 13, which is not below 13, so the rune is not taken.
		if(c < 13)//13 = 3.6*3.6 (3.6 = il raggio del cerchio del dito. zona di collisione per presa runa)
		{
			taken = true;
			myTrans.position = GameStats.posLontano;
        	hudMan.SegnaRuna(id);
		}
	}
	
	public void Hitted()
	{
		myTrans.position = GameStats.posLontano;
        hudMan.SegnaRuna(id);
	}
}
