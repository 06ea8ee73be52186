/*
 * Scrolls a layered background of two ground tiles, two mountain tiles and two lava strips to the
 * left, at speeds derived from GameStats.currentTileSpeed. Start caches the ground sprite scripts
 * and schedules ScaleMe after a short delay. ScaleMe sizes and places the layers from the
 * GameStats screen bounds, then starts RunNow, which calls UpdateMe once per frame without end.
 * UpdateMe moves layers only while GameStats.gameIsRunning or testRun is set. Ground and mountain
 * tiles leapfrog to the right of their partner when they pass a left limit, ground tiles pick a
 * random texture and sprite offset on each wrap, and lava resets to a start position.
 */
using UnityEngine;
using System.Collections;

public class BgResizer : MonoBehaviour
{
	public GameObject terra1;
	public GameObject terra2;
	private Transform terra1_tr;
	private Transform terra2_tr;
	/// <summary>
	/// PixelPerfect_C scripts of the two ground tiles; ScaleMe recolours them, and spostaTerra
	/// gives them a new texture and sprite offset on each wrap.
	/// </summary>
	private PixelPerfect_C script_pp1;
	private PixelPerfect_C script_pp2;
	public GameObject sole;
	public GameObject gradient;
	public bool letsGo=false;
	public bool testSpeed=false;
	/// <summary>
	/// Width of one ground tile in world units; a wrapped tile is placed exactly this far right of
	/// its partner.
	/// </summary>
	private float w_tile;
	/// <summary>
	/// Ground x at or below which spostaTerra wraps a tile.
	/// </summary>
	private float limiteLeft;
	/// <summary>
	/// Parallel arrays of sprite start positions, one index drawn per wrap; numElem is taken from
	/// posTextX, so posTextY must be at least as long.
	/// </summary>
	public int[] posTextY;
	public int[] posTextX;
	private int numElem;
	public GameObject cuboPerSwipe;
	public bool testRun=false;
	public GameObject tendina;
	public GameObject palazzi;
	public GameObject montagna1;
	public GameObject montagna2;
	private Transform montagna1_tr;
	private Transform montagna2_tr;
	public GameObject basalto01;
	private Transform basalto01_tr;
	public GameObject basalto02rear;
	private Transform basalto02_tr;
	public GameObject palazziPath;
	private float posYTerre;
	/// <summary>
	/// Mountain x at or below which a mountain tile wraps: half a background width left of
	/// bordoSin.
	/// </summary>
	private float limiteTerre;
	private float wMontagna;
	private Vector3 startPosBasalto1;
	private Vector3 startPosBasalto2;



	public float debugSpeed=10.5f;
	public float speed=0.5f;
	private float speedMont=0.3f;
	private float speedBasalto=1f;
	private float speedBasaltoRear=1f;


	public int zPosBasalto=62;
	public string zPosBasaltoDietro="62 <<< per promemoria";
	public string zPosBasaltoDavanti="15 <<< per promemoria";

	
	void Awake()
	{
		//L'idea è di avere due terra per sopperire ai tempi di caricamento della seconda terra
		//La stessa cosa va fatta per le montagne
		montagna2.renderer.material=montagna1.renderer.material;
	}
	
	
	
	
	// Use this for initialization
	void Start()
	{
		if(terra1)
		{
			script_pp1=terra1.GetComponent<PixelPerfect_C>();
			script_pp2=terra2.GetComponent<PixelPerfect_C>();
		}
		
		if(cuboPerSwipe)
		{
			cuboPerSwipe.transform.localScale=new Vector3(GameStats.screenSize.x, GameStats.screenSize.y, 1);
		}
		
		
		//Siamo con un pelo di ritardo poichè lo scaler touca screenSize
		Invoke("ScaleMe", 0.15f);
		
		numElem=posTextX.Length;
		
	}
	
	
	void ScaleMe()
	{
		GameColors.darknessColor= terra1.renderer.material.color;
		script_pp1.Colore=GameColors.darknessColor;
		script_pp2.Colore=GameColors.darknessColor;
			
		// Visible width between the screen borders plus a 5 unit margin; it is the width of each
		// mountain tile and centres the gradient.
		float bgSize=GameStats.bordoDestro-GameStats.bordoSin+5;
		
		terra1_tr=terra1.transform;
		terra2_tr=terra2.transform;
		montagna1_tr=montagna1.transform;
		montagna2_tr=montagna2.transform;
		basalto01_tr=basalto01.transform;
		basalto02_tr=basalto02rear.transform;
		
		montagna2.renderer.material=montagna1.renderer.material;
		
		
		//Ridimensionaimo e posizioniamo lo sfondo opaco
		MeshFilter meshFilter_Sfondopaco=(MeshFilter)gradient.GetComponent(typeof(MeshFilter));
		float xMesh=1f;
		// Turns a target world size into a scale factor against the mesh bounds, using x and z
		// because the mesh lies flat with y scale 1; with bounds x of 10, scaleAdjustX is 0.1.
		float scaleAdjustX=xMesh/meshFilter_Sfondopaco.mesh.bounds.size.x;
		
		float yMesh=1f;
		
		float scaleAdjustY=yMesh/meshFilter_Sfondopaco.mesh.bounds.size.z;
		
		Vector3 scale_Sfondopaco=GameStats.screenSize;
		scale_Sfondopaco.x =scale_Sfondopaco.x *1.5f;
		
		gradient.transform.localScale=new Vector3(scale_Sfondopaco.x*scaleAdjustX, 1, scale_Sfondopaco.y*scaleAdjustY*0.75f);
		gradient.transform.position=new Vector3(bgSize*0.5f, scale_Sfondopaco.y*0.6667f, gradient.transform.position.z);
		//Tendina grigia per il menu in game over
		tendina.transform.localScale = gradient.transform.localScale;
		Vector3 tendinaPos=gradient.transform.position;
		// The curtain copies the gradient's size and xy position at its own depth of 23, and
		// starts hidden.
		tendinaPos.z=23;
		tendina.transform.position=tendinaPos;
		tendina.SetActive(false);
		
		float hTerra=0;
		
		if(terra1)
		{
			MeshFilter meshFilter_t1=(MeshFilter)terra1.GetComponent(typeof(MeshFilter));
			
			Vector3 meshScalet=terra1_tr.localScale;//Qui memorizzo il riferimento per settare l'altezza della terra

			hTerra=meshScalet.z;
			
			// meshScalet is reused as a position: x becomes terra1's right edge. With bounds 2,
			// scale 50 and x -20 this gives 80, so w_tile is 100 and limiteLeft is (-20-80)*0.5 =
			// -50.
			meshScalet.x=meshFilter_t1.mesh.bounds.size.x*meshScalet.x+terra1_tr.position.x;
			meshScalet.z=70;
			
			meshScalet.y=terra1_tr.position.y;
			
			terra2_tr.position=meshScalet;
			
			limiteLeft=(terra1_tr.position.x-meshScalet.x)*0.5f;
			w_tile=meshScalet.x-terra1_tr.position.x;
		
			posYTerre=GameStats.puntoZeroPixel.y+hTerra*0.005f;
			
			// Both tiles shift right by half a tile minus 3, so they stay w_tile apart at z 70 and
			// height posYTerre.
			terra2_tr.position=new Vector3(terra2_tr.position.x+w_tile*0.5f-3f, posYTerre, 70);
			
			terra1_tr.position=new Vector3(terra1_tr.position.x+w_tile*0.5f-3f, posYTerre, 70);
		}
		
		// The tower reference height is published in GameStats, and the second buildings path node
		// is set 7.49 above it.
		GameStats.yPosRifTorri=posYTerre+hTerra*0.001f;
				
		//Collochiamo il percorso dei palazzi
		iTweenPath pathPalazzi=palazziPath.GetComponent<iTweenPath>();
		Vector3 nodoPalazzi=pathPalazzi.nodes[1];
		nodoPalazzi.y=GameStats.yPosRifTorri+7.49f;
		pathPalazzi.nodes[1]=nodoPalazzi;

		
		if(montagna1)
		{
			wMontagna=bgSize;
			Vector3 scalaMontagna=montagna1_tr.localScale;
			// The x scale becomes bgSize*100 and z grows by the same ratio to keep the aspect;
			// scale (50,1,20) with bgSize 30 becomes (3000,1,1200).
			scalaMontagna=new Vector3(bgSize*100, 1, scalaMontagna.z*bgSize*100/scalaMontagna.x);
			
			limiteTerre=GameStats.bordoSin-bgSize*0.5f;
			
			float hMontagna=scalaMontagna.z;
			montagna1_tr.localScale=montagna2_tr.localScale=scalaMontagna;
			
			scalaMontagna=montagna1_tr.position;
			scalaMontagna.x=GameStats.bordoSin;
			// The mountains sit on top of the ground, and montagna2 is placed bgSize to the right
			// so the two tiles abut.
			scalaMontagna.y=posYTerre+hTerra*0.001f+hMontagna*0.005f;
			
			montagna1_tr.position=scalaMontagna;
			
			scalaMontagna.x=bgSize+GameStats.bordoSin;
			
			montagna2_tr.position=scalaMontagna;
		}
		
		
		
		//Stabilisco la posizione della lava facendo un rescale orizzontale
		if(basalto01)
		{
			MeshFilter meshFilter_basalto01=(MeshFilter)basalto01.GetComponent(typeof(MeshFilter));
			Mesh mesh=meshFilter_basalto01.sharedMesh;
			
			Vector3 newlocalScale=basalto01.transform.localScale;
			float endLocalScaleX=newlocalScale.x*2*GameStats.screenSize.x;
			// The x scale is chosen so the strip's world width is its old x scale times twice the
			// screen width.
			newlocalScale.x=endLocalScaleX/mesh.bounds.size.x;
			
			basalto01.transform.localScale=newlocalScale;
			
			
			//Posiziono la terra incandescente poco oltre l'orizzonte
			startPosBasalto1=basalto01_tr.position;
			startPosBasalto1.z=zPosBasalto;
			// The lava starts 5 units beyond the right edge of the screen.
			startPosBasalto1.x=GameStats.bordoSin+GameStats.screenSize.x+5;
			
			basalto01_tr.position=startPosBasalto1;
			
			
			startPosBasalto2=basalto02_tr.position;
			startPosBasalto2.x=startPosBasalto1.x;
			// The rear strip shares the start x and scale but sits at depth 65.
			startPosBasalto2.z=65;
			basalto02_tr.position=startPosBasalto2;
			
			basalto02_tr.localScale=newlocalScale;
		}
		

		// Started by name, so StopCoroutine("RunNow") can end the loop.
		StartCoroutine("RunNow");
		
	}


	IEnumerator RunNow()
	{
		while(true)
		{
			UpdateMe();
			yield return null;
		}
	}
	
	///<summary>
	///Metodo prinicpale, si muove per cambiamento di frame
	///</summary>
	void UpdateMe()
	{
		// Ground displacement per frame is 0.15 of the tile speed times deltaTime; testSpeed swaps
		// in debugSpeed.
		speed=GameStats.currentTileSpeed*0.15f*Time.deltaTime;
		
		//Per effettuare dei test di velocità
		if(testSpeed)
		{		
			speed=debugSpeed*Time.deltaTime;
		}
		
		// Mountains move at 5% of the ground speed for parallax.
		speedMont=speed*0.05f;
		speedBasalto=(GameStats.currentTileSpeed+0.5f)*Time.deltaTime;
		speedBasaltoRear=(GameStats.currentTileSpeed-10)*Time.deltaTime;
		
		
		if(speedBasaltoRear<0)
			speedBasaltoRear=0;
		
		
		if(GameStats.gameIsRunning || testRun)
		{
			// terra2 moves first, so when it wraps it subtracts speed to match terra1's coming
			// move; terra1 then wraps against an already-moved terra2 and needs no correction,
			// keeping the gap at exactly w_tile.
			spostaTerra(terra2_tr, terra1_tr, script_pp2, false);
			spostaTerra(terra1_tr, terra2_tr, script_pp1, true);
			
			// Each frame the darkness colour is read from terra1's material and copied to the
			// buildings, montagna1 and both lava strips.
			GameColors.darknessColor= terra1.renderer.material.color;
			palazzi.renderer.material.color=GameColors.darknessColor;
			montagna1.renderer.material.color=GameColors.darknessColor;
			
			
			basalto01.renderer.material.color=GameColors.darknessColor;
			
			basalto02rear.renderer.material.color=GameColors.darknessColor;
			
			Vector3 pos;
			
			pos=montagna1_tr.position;
			pos.x-=speedMont;
			if(pos.x<=limiteTerre)
			{
				// montagna2 has not moved yet this frame, hence the extra -speedMont; montagna1 below
				// has, so it needs none.
				pos.x=wMontagna+montagna2_tr.position.x-speedMont;
			}
			
			montagna1_tr.position=pos;
			
			pos=montagna2_tr.position;
			pos.x-=speedMont;
			if(pos.x<=limiteTerre)
			{
				pos.x=wMontagna+montagna1_tr.position.x;
			}
			
			montagna2_tr.position=pos;
			
			

			
			// The depth is forced to 15 for the front strip and 65 for the rear one, and y is
			// kept.
			spostaLava(basalto01_tr, speedBasalto, 15, basalto01_tr.position.y);
			spostaLava(basalto02_tr, speedBasalto*0.5f, 65, basalto02_tr.position.y);
			
		}
		
	}

	///<summary>
	///Muove le diverse porzioni di lava
	///</summary>
	void spostaLava(Transform gm, float mySpeed, float myz, float myy)
	{
		Vector3 pos=gm.position;
		pos.x-=mySpeed;
		// On a wrap the strip jumps to startPosBasalto1's x; y and z are then overwritten by myy
		// and myz.
		if(pos.x<=GameStats.bordoSin+5)
		{
			//Mi serve per cambiare la profondità
			startPosBasalto1.z=zPosBasalto;
			
			pos=startPosBasalto1;
		}
		pos.y=myy;
		pos.z=myz;
		
		gm.position=pos;
	}
	
	
	///<summary>
	///Muove le diverse porzioni di terra
	///</summary>
	void spostaTerra(Transform gm, Transform gm2, PixelPerfect_C script_pp,  bool prima)
	{
		Vector3 pos=gm.position;
		pos.x-=speed;
		if(pos.x<=limiteLeft)
		{
			// With w_tile 100, limiteLeft -50 and speed 2, a tile at -49 moves to -51 and jumps to
			// its partner's x plus 100.
			if(prima) pos.x=gm2.position.x+w_tile;
			else pos.x=gm2.position.x+w_tile-speed;
			
			int iElem=Random.Range(0, numElem);
			int nTex=0;
			
			int numTexutres=script_pp.arrText.Length;
			//Setting the texture type
			if(numTexutres>1)
			{
				nTex=Random.Range(0, numTexutres);
				script_pp.currentTexture=nTex;
			}
			
			script_pp.startSpritePos.x=posTextX[iElem];
			script_pp.startSpritePos.y=posTextY[iElem];
			
			
			// Reset applies the newly chosen texture and sprite start position.
			script_pp.Reset();
		}
		gm.position=pos;
	}
}
