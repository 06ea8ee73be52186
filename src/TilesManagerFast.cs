/*
 * Builds a strip of tiles, scrolls it left every frame, and recycles each tile that leaves the
 * screen by moving it to the right end, so the strip runs without end. Start calls beginPiece,
 * which after 0.3 s runs creaTileOnStage to build the starting row and link it into a ring through
 * next_tile/prev_tile. UpdateMe is the per-frame step, driven by DoTheUpdate. Recycled tiles keep
 * their old look until StopInfiniteTileLoop clears do_infinite. After that, creaGroup plans runs
 * of tiles in arr_grs and UpdateMe reskins tiles from it, counting contaTile down to -1. setLevel
 * writes level tuning into GameStats statics and these fields, which all three read.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TilesManagerFast : MonoBehaviour {
	
	public string cosa_fa = "nuovo gestore tiles";
	
	public GameObject tileGfx_perMisura;
	
	/// <summary>
	/// Z depth at which visible tiles sit; a gap tile between groups is pushed to z = 100 instead.
	/// </summary>
	public float posz = 23f;
	
	public float posx;
	public int posy;
	
	/// <summary>
	/// prec_y holds the height of the previous group, and diffY holds the step from it to the
	/// current group (negative when going down).
	/// </summary>
	private int prec_y = 0;
	private int diffY = 0;
	
	private GameObject cubegen;
	
	public bool do_infinite = true;
	public bool do_infinite_ended = false;
	
	public float time_toInfinite = 3f;
	
	private int maxFreqCorte = 5;
	private int maxFreqLunghe = 5;

	[System.NonSerialized]
	public static Vector3 dim_singolaTile;
	
	[System.NonSerialized]
	public static Vector3 dim_colliderBordi;
	
	private Transform myTransform;
	
	private GameObject myGameObj;

	public GameObject tilePrefab;
	public int numTilesGfx = 7;
	public float wTilePixel = 128f;
	
	public int tipo;
	private int currTipo;
	
	public int fileTexture;//costante per game
	private int currTexture;
	
	private Color curr_colore;

	private Vector3 posGfx;
	/// <summary>
	/// Index into arr_grs of the next tile to reskin, counting down. At -1 the next recycled tile
	/// becomes a gap and starts a new group.
	/// </summary>
	private int contaTile = -1;
	
	private int nTileGrNuovo = -1;
	
	private int l_tot_gr_start;
	
	private float numTilesOnStage;
	
	private int contaSpikes;
	private int contaTraSpikes;

	/// <summary>
	/// A tile is recycled once a move would bring it to or past this x. creaCreaTileOnStage sets it
	/// one tile width left of GameStats.bordoSin.
	/// </summary>
	public float x_limitToSposta;
	public float x_limitToCrolla = 4f;
	
	/// <summary>
	/// primo_cubo is where every walk in UpdateMe starts. cubo_prec is used while building, to link
	/// each new tile to the one before it.
	/// </summary>
	private GameObject primo_cubo;
	private GameObject cubo_prec;

	/// <summary>
	/// Graphic column index for each tile of the current group. UpdateMe reads it from the last
	/// index down to 0.
	/// </summary>
	private int[] arr_grs;
	
	public Camera miaCamera;
	
	public Color new_colore = Color.white;

	public bool started = false;
	
	private bool created = false;

	public ParticleEmitter esplosione;
	
	public GameObject prefBoccetta;
	public GameObject prefBoccettaMalus;
	
	/// <summary>
	/// Cleared on the edge tiles of a group, during most tutorial steps, and once an item has been
	/// placed on this tile. Only when it is still true can a bottle or bonus go on the tile.
	/// </summary>
	private bool putBoccetta;
	
	private bool centroGruppo;
	
	public int boccettePassate;
	public int nBoccetteATerra = 3;
	
	public GameObject prefBonusGenerico;
	private BonusGenericoScript bonusGenScript;
	
	private int nTileBoccettaNera;
	private int nTileBoccettaOscilla;
	
	private int nTilesBonus;
	private int nTilesPerBonus;
	
	private bool putBoccettaNera;
	private bool putBoccettaOscilla;

	private Color colorStart = Color.red;
	private Color colorEnd = Color.blue;
	
	public float mySpeed;
	
	private bool changeSpeed;
	private float diffSpeed;
	
	private int tileVariante;
	
	private int contaTileCorte;
	
	private int maxCorte = 5;
	private int tileLungaSalvezza = 8;
	
	/// <summary>
	/// Two reused bottle instances, created lazily by UpdateMe.
	/// </summary>
	public GameObject boccGb1;
	public GameObject boccGb2;
	
	public GameObject cuoreRosso;
	
	public int tileVuote;
	
	public GameObject cuboTrigger;
	
	public float cameraSize_iPad = 15.5f;
	
	public GameObject boccettaNera;
	public GameObject boccettaVerde;
	
	public GameObject floorPrefab;
	private float hFloor = 1f;
	
	private int contaGruppi;
	
	public GameObject barricata;
	public GameObject punte3D;
	
	private int cLevel;
	
	private int nTilesBoccetta;

	/// <summary>
	/// At an exact 4:3 aspect, sets the orthographic half-height to cameraSize_iPad and puts the
	/// camera's y at the same value, so the bottom of the view stays at world y = 0.
	/// </summary>
	public void Awake(){//setti fisso la size
		
		if(miaCamera.aspect == (4f/3f)){// iPad
			
			Debug.Log("4/3");
			
			miaCamera.orthographicSize = cameraSize_iPad;
			
			Vector3 newPos = miaCamera.transform.position;
			newPos.y = cameraSize_iPad;
			miaCamera.transform.position = newPos;
		}
		
	}
	
	// Use this for initialization
	public void Start () {
	
		putBoccetta = true;
		centroGruppo = true;
	
		myGameObj = this.gameObject;
		myTransform = this.transform;
		
		posGfx = new Vector3(0f,0f,3f);
	
		// 5.333 is only a placeholder width; creaTileOnStage measures the real width.
		dim_singolaTile = Vector3.zero;
		dim_singolaTile.x = 5.333f;
		
		beginPiece();
	}
	
	/// <summary>
	/// Random.Range with ints excludes the max, so the first bonus threshold lies in
	/// [nTilesPerBonus_min, nTilesPerBonus_max).
	/// </summary>
	public void beginPiece(){
	
		nTilesPerBonus = Random.Range(GameStats.nTilesPerBonus_min,GameStats.nTilesPerBonus_max);
	
		Invoke("creaTileOnStage",0.3f);
	}

	/// <summary>
	/// Builds the starting row. The tiles do not move until UpdateMe runs.
	/// </summary>
	public void creaTileOnStage () {
		
		setLevel(GameStats.currentLevel);
		
		currTexture = fileTexture;
		currTipo = tipo;
		
		MeshFilter mFltr = tileGfx_perMisura.GetComponent(typeof(MeshFilter)) as MeshFilter;
		Vector3 scaleGfx = tileGfx_perMisura.transform.localScale;
		// Width comes from the mesh's x extent and height from its z extent, each multiplied by
		// the object's scale.
		dim_singolaTile.x = mFltr.mesh.bounds.size.x * scaleGfx.x;
		dim_singolaTile.y = mFltr.mesh.bounds.size.z * scaleGfx.z;
		dim_singolaTile.z = 5;
		
		dim_colliderBordi = dim_singolaTile;
		dim_colliderBordi.x = 5.5f;
		
		numTilesOnStage = Mathf.Ceil(Screen.width / wTilePixel)+1;
		Vector3 screenSize = GameStats.screenSize;
		// Number of tile widths from bordoSin to the right screen edge; three more tiles are added
		// so the row covers the screen while tiles are recycled. Example: screen x 40, bordoSin -8
		// and width 5.333 give 9.0, so l_tot_gr_start is 12.
		numTilesOnStage = (screenSize.x - GameStats.bordoSin) / dim_singolaTile.x;
		
		l_tot_gr_start = (int)(numTilesOnStage + 3);
		
		// Rounds the width to four decimals. Example: 5.33333 becomes 53333.3, then 53333, then
		// 5.3333.
		dim_singolaTile.x = 0.0001f * (Mathf.Round(10000 * dim_singolaTile.x));
		x_limitToSposta = GameStats.bordoSin - dim_singolaTile.x;
		
		int numTileGfx = 0;
		
		posx = GameStats.bordoSin;
		
		PixelPerfect ppScript = null;
		
		TilePiece tileSc = null;
		
		GameObject tileGfx = null;
		
		// The first tile uses column 1. The rest are drawn from 1..numTilesGfx-1, and no tile
		// repeats its left neighbour. This needs numTilesGfx of at least 3, so that a different
		// value always exists.
		int[] grs = new int[l_tot_gr_start];
		
		grs[0] = 1;
		int casuale = 0;
		
		for(int i=1;i<l_tot_gr_start;i++){
			casuale = Random.Range(1,numTilesGfx);
			while(casuale == grs[i-1])
				casuale = Random.Range(1,numTilesGfx);
			
			grs[i] = casuale;
		}
		
		posy = prec_y = GameStats.tile_minY;
		
		// The height of a new tile surface is kept in GameStats for other code to read; UpdateMe
		// refreshes it whenever a group gets a new posy.
		GameStats.hTilesNuove = GameStats.hTilesCollider + posy;
		
		curr_colore = new_colore;
		
		//play floor
		
		GameObject prevFloor = Spawner.Spawn(floorPrefab,Vector3.zero,Quaternion.identity);
		prevFloor.transform.parent = myTransform;
		// The floor starts half a tile left of the first tile. Its collider is centred at half its
		// length, so it extends right over all l_tot_gr_start tiles, from the first tile's left
		// edge to the last tile's right edge.
		prevFloor.transform.position = new Vector3(posx - dim_singolaTile.x * 0.5f,posy + dim_singolaTile.y * 0.22f,posz);
		BoxCollider bx = (BoxCollider)prevFloor.collider;
		bx.size = new Vector3(dim_singolaTile.x * l_tot_gr_start, hFloor, 10);
		bx.center = new Vector3(dim_singolaTile.x * l_tot_gr_start * 0.5f, 0, 0);
		
		for (int i=0; i<l_tot_gr_start; i++){

			cubegen = Instantiate(tilePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			
			cubegen.transform.parent = myTransform;
			cubegen.name = "tile_" + i;
			
			cubegen.tag = GameTags.TILE01;
			
			Vector3 cubePos = cubegen.transform.position;
			cubePos.x = posx;
			cubePos.z = posz;
			cubePos.y = posy;
			cubegen.transform.position = cubePos;
			
			tileSc = cubegen.GetComponent(typeof(TilePiece)) as TilePiece;
			
			tileGfx = tileSc.tile_gfx;
			
			ppScript = tileGfx.GetComponent(typeof(PixelPerfect)) as PixelPerfect;
			ppScript.currentTexture = fileTexture;
			
			numTileGfx = grs[i];
			
			// The sprite's source x is the column index times the pixel width of one tile; tipo
			// selects the row.
			ppScript.startSpritePos.x = numTileGfx * wTilePixel;
			
			ppScript.startSpritePos.y = tipo;
			
			ppScript.WantColor = true;
			ppScript.Colore = new_colore;
			
			ppScript.Reset();
			
			posx+=dim_singolaTile.x;
			
			tileSc.setColliderSize(dim_singolaTile);
			
			if(i==0)primo_cubo = cubegen;//il primo..
			
			// Links each tile to the one before it in both directions. The last tile's next_tile
			// is not set here, so the walk in UpdateMe ends at the last tile.
			if(cubo_prec){
				tileSc = (TilePiece)cubo_prec.GetComponent(typeof(TilePiece));
				tileSc.next_tile = cubegen;
				
				tileSc = (TilePiece)cubegen.GetComponent(typeof(TilePiece));
				tileSc.prev_tile = cubo_prec;
			}
			
			cubo_prec = cubegen;
			
			ppScript.MoveGfxObj(posGfx);
			
		}//for      
		
		tileSc = (TilePiece)primo_cubo.GetComponent(typeof(TilePiece));
		// Closes the ring backward: the first tile's prev_tile is the last tile, so the first tile
		// can be recycled to the end of the row.
		tileSc.prev_tile = cubo_prec;
		
		// -1 makes the first tile reskinned after the fixed phase begin a group; the first tile
		// after do_infinite clears is handled separately.
		contaTile = -1;//nel caso la prima/e riga/e sia una bassa
		
		created = true;
		
		GameStats.tilesCreated = true;
		
	}//creaTile
	
	/// <summary>
	/// Uses a fixed 3 s delay. When it ends, recycled tiles start being grouped.
	/// </summary>
	public void GoTiles(){
		
		Invoke("StopInfiniteTileLoop",3f);
		
	}//goTiles
	
	public void StopInfiniteTileLoop(){
		
		do_infinite = false;
		
	}//stopInfiniteLoop
	
	/// <summary>
	/// Calls UpdateMe once per frame for as long as the coroutine runs.
	/// </summary>
	public IEnumerator DoTheUpdate(){
		
		while (true) {
		
			UpdateMe();
		
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Walks the tiles from primo_cubo through next_tile. A tile is moved left by speed times
	/// deltaTime, unless that move reaches x_limitToSposta. In that case it is recycled: it is
	/// placed one width right of its prev_tile, reskinned, given a height, and possibly given
	/// spikes or items. After the walk, the floors move and the speed ramps toward its target.
	/// </summary>
	public void UpdateMe(){
		
		GameObject currCube = primo_cubo;
		
		Transform cubeTrans = null;
		
		TilePiece tileSc = null;
		
		GameObject tileGfx = null;
		
		PixelPerfect ppScript = null;
		
		float xShifting = 0f;
		
		float currCubeTransX;
		
		float currSpeed;
		
		int numTileGfx = 0;
		
		// tile_brake is added to the current speed; the result applies to every tile this frame.
		currSpeed = GameStats.currentTileSpeed + GameStats.tile_brake;
		
		while(currCube){
			
			cubeTrans = currCube.transform;
			
			tileSc = (TilePiece)currCube.GetComponent(typeof(TilePiece));
			
			xShifting = -currSpeed * Time.deltaTime;
			
			currCubeTransX = cubeTrans.position.x;
			
			if( (currCubeTransX + xShifting) <= x_limitToSposta){
				
				// These counters count recycled tiles, so bottle and bonus spacing is measured in
				// tiles, not time. The black and green counters grow only while their level flag
				// is set and the matching GameStats effect is off; otherwise they reset to 0.
				nTilesBoccetta++;
				
				nTilesBonus++;
				
				if(putBoccettaNera && !GameStats.macchiaNera)nTileBoccettaNera++;
				else nTileBoccettaNera = 0;
				
				if(putBoccettaOscilla && !GameStats.oscilla)nTileBoccettaOscilla++;
				else nTileBoccettaOscilla = 0;
				
				// Any bonus child is detached before the tile is moved, so it does not travel with
				// the tile.
				BonusGenericoScript scriptBonus = (BonusGenericoScript)currCube.GetComponentInChildren(typeof(BonusGenericoScript));
				if(scriptBonus){
					scriptBonus.IsolateMe();
				}
				
				tileGfx = tileSc.tile_gfx;
				
				GameObject quello_prima = tileSc.prev_tile;
				Transform prima_trans = quello_prima.transform;
				
				// prev_tile was already moved this frame, since it comes earlier in the walk, so
				// one width right of it keeps the spacing. The y of 0 is temporary; posy is
				// applied further down.
				cubeTrans.position = new Vector3(
					prima_trans.position.x + dim_singolaTile.x,
					0,
					posz
				);
				
				tileSc.ShowSpike(false);
				
				// Special case: the first tile's prev_tile is the last tile, which has not moved
				// yet this frame. It gets this frame's shift as well, so it stays aligned once the
				// last tile moves.
				if(currCube == primo_cubo){
					float newX = cubeTrans.position.x + xShifting;
					
					Vector3 nPos = cubeTrans.position;
					
					nPos.x = newX;
					
					cubeTrans.position = nPos;
					
				}//if primoCubo
				
				if(!do_infinite){
				
					ppScript = (PixelPerfect)(tileGfx.GetComponent(typeof(PixelPerfect)));
					
					// Runs once, for the first tile recycled after the fixed phase. When
					// fileTexture is not 1, the column numTilesGfx is the same one creaGroup puts
					// at arr_grs[0].
					if(!do_infinite_ended){//primo tile infinito
						
						centroGruppo = false;
						
						do_infinite_ended = true;	
						
						ppScript.currentTexture = currTexture;
						
						Vector3 zPos = cubeTrans.position;
						zPos.z = posz;
						cubeTrans.position = zPos;
				
						ppScript.startSpritePos.y = currTipo;
						
						if(fileTexture!=1){
							
							ppScript.startSpritePos.y = currTipo;
						
							ppScript.startSpritePos.x = numTilesGfx * wTilePixel;
						}else{
							
							ppScript.startSpritePos.y = 0;
							ppScript.startSpritePos.x = 7*128;
							
						}
						
						// curr_colore is set only in creaTileOnStage. So this compares against the
						// colour the row was built with.
						if(curr_colore != new_colore){
							ppScript.WantColor = true;
							ppScript.Colore = new_colore;
						}
						
						ppScript.Reset();
						
					}else{
						// Gap tile between groups. It is hidden and pushed to z = 100, and the
						// next group is planned from its x.
						if(contaTile==-1){//creaGruppo
							GameStats.fineGruppo = true;
							
							// Random.Range excludes tile_maxY. Only rises are limited: with prec_y
							// 2 and tile_maxDiffY 3, a roll of 7 is redrawn and a roll of -4 is
							// kept. At least one value in range must be no more than prec_y +
							// tile_maxDiffY.
							posy = Random.Range(GameStats.tile_minY,GameStats.tile_maxY);
							while(posy - prec_y > GameStats.tile_maxDiffY)posy = Random.Range(GameStats.tile_minY,GameStats.tile_maxY);
							
							// Forces this group down to tile_minY and records the gap tile as
							// tileAtterraggio; the flag is consumed here.
							if(GameStats.lowYtile){
								
								GameStats.tileAtterraggio = cubeTrans;
								posy = GameStats.tile_minY;
								
								GameStats.lowYtile = false;
								
							}
							//fattoper lo spike
							GameStats.hTilesNuove = GameStats.hTilesCollider + posy;//col diff float
							
							diffY = posy - prec_y;
							
							prec_y = posy;
							
							ppScript.setInvisible(true);
							
							Vector3 zPos = cubeTrans.position;
							zPos.z = 100;
							cubeTrans.position = zPos;
							
							if(GameStats.hideTiles)cuboTrigger.transform.parent = prima_trans;
							
							
							creaGroup(cubeTrans.position.x);
							
							
							// Starts the speed ramp toward tileSpeed, which setLevel may have
							// changed in creaGroup.
							changeSpeed = true;
							
							centroGruppo = false;
							
						}else{
							GameStats.fineGruppo = false;
							
							ppScript.setInvisible(false);
							
							ppScript.currentTexture = currTexture;
						
							Vector3 zPos = cubeTrans.position;
							zPos.z = posz;
							cubeTrans.position = zPos;
							
							if(fileTexture!=1)ppScript.startSpritePos.y = currTipo;
							else ppScript.startSpritePos.y = currTipo * Random.Range(0,2);
							
							// Read from the end of arr_grs. Example: l_tot_gr 4 gives
							// [numTilesGfx, a, b, 0], so the tiles come out as 0, b, a,
							// numTilesGfx, and then the next gap tile.
							numTileGfx = arr_grs[contaTile];
							
							ppScript.startSpritePos.x = numTileGfx * wTilePixel;
							
							// Last tile of the group: no items, and the wider edge collider.
							if( (numTileGfx == 14) || (numTileGfx == numTilesGfx) ){
								centroGruppo = false;
								putBoccetta = false;
								
								if(fileTexture!=1)ppScript.startSpritePos.y = currTipo;
								else{
							
									ppScript.startSpritePos.y = 0;
									ppScript.startSpritePos.x = 7*128;
									
								}
								numTileGfx = 7;
								tileSc.setColliderSize(dim_colliderBordi);
								
								
							}else if(numTileGfx == 0){
								
								putBoccetta = false;
								centroGruppo = false;
								
								if(fileTexture!=1)ppScript.startSpritePos.y = tipo;
								else{
								
									ppScript.startSpritePos.y = 512;
									ppScript.startSpritePos.x = 0;
									
								}
								
								//le faccio distanziare
								float newX = cubeTrans.position.x + GameStats.distanziatore;
								
								Vector3 nPos = cubeTrans.position;
								nPos.x = newX;
					
								cubeTrans.position = nPos;
								
								tileSc.setColliderSize(dim_colliderBordi);
							}else{
								
								putBoccetta = true;
								centroGruppo = true;
								
								tileSc.setColliderSize(dim_singolaTile);
							}
							
							ppScript.WantColor = true;
							ppScript.Colore = new_colore;
							
							ppScript.Reset();
							
							ppScript.MoveGfxObj(posGfx);
							
							contaTile--;
						}
						
					}//else		
					
				}//if(!do_infinite)
				
				// Every recycled tile takes the current group height, including during the fixed
				// phase, when posy stays at tile_minY.
				Vector3 yPos = cubeTrans.position;
				yPos.y = posy;
				cubeTrans.position = yPos;
				
				if(GameStats.levelWIthSpikes){
					// Spikes may go on a middle tile of a group, or on any tile when the step from
					// the last group is below hDiffTraTiles.
					if(centroGruppo || (diffY < GameStats.hDiffTraTiles) ){
						
						// Setting the counter to zero delays spikes for at least spazioTraSpikes
						// more tiles.
						if(GameStats.elem_dontInterfere || GameStats.stopSpikes)contaTraSpikes = 0;
						
						// contaTraSpikes is set to 0 at a spike and increases by 1 per recycled
						// tile. Example: with spazioTraSpikes 4, a spike at tile k leaves tiles
						// k+1 to k+3 without one, and k+4 is the earliest candidate.
						if ( (Random.value > GameStats.minRandValueSpikes) && (contaTraSpikes >= GameStats.spazioTraSpikes) ) {
							
							// On a middle tile with no barricade active, 30% of spikes become a
							// special obstacle. Of those, 20% are a barricade if the level allows
							// barricades. Otherwise pull-out spikes are used if the level allows
							// them and fileTexture is below 1. Otherwise the tile's own spike is
							// shown.
							if( (Random.value < 0.3f) && centroGruppo && (GameStats.barricateInAction == 0)){

								if( (Random.value < 0.2f) && GameStats.levelWithBarricade){
									
									GameObject newBarricata = Instantiate(barricata, new Vector3(cubeTrans.position.x,cubeTrans.position.y + 5f,21f), Quaternion.identity) as GameObject;
									newBarricata.transform.parent = cubeTrans;
									newBarricata.SendMessage("StartTimerForEnemies");
								}else if( fileTexture < 1 && GameStats.levelWithPulloutSpikes ){
									
									GameObject newPunte = Spawner.Spawn(punte3D ,new Vector3(cubeTrans.position.x,cubeTrans.position.y + 4.5f,21f), Quaternion.identity);
							    	newPunte.transform.parent = cubeTrans;
									
								}else{
									
									tileSc.ShowSpike(true);
									
								}
							}else{
								
								tileSc.ShowSpike(true);
								
							}//else
							
							contaSpikes++;
							contaTraSpikes = 0;//non farne altri fino a..
							
						}//random spike value
						else {
							
							contaSpikes = 0;
							
						}
						
					}//<2 centro gruppo
					
					contaTraSpikes++;
					
				}//levelWithSpikes
				
				// Outside tutorial step 5 and steps 8 and above, no items are placed.
				if( (GameStats.tutorialStep != 5) && (GameStats.tutorialStep < 8) ){
					putBoccetta = false;
				}
				
				if( putBoccetta ){
					
					// Every nTileBoccetta recycled tiles, a bottle goes on an eligible tile; if
					// the tile is not eligible, the counter keeps growing until one is.
					if(nTilesBoccetta >= GameStats.nTileBoccetta){
						
							nTilesBoccetta = 0;
							
							putBoccetta = false;
							
							Vector3 pos = cubeTrans.position;
							
							GameObject boccettina = null;
							
							// Two-instance pool. Each missing slot is created first. After that,
							// boccGb1 is reused if inactive, and otherwise boccGb2 is reused
							// whether or not it is active.
							if(boccGb1 == null){
								boccGb1 = Instantiate(prefBoccetta,pos,Quaternion.identity) as GameObject;
								boccettina = boccGb1;
							}else if(boccGb2 == null){
								boccGb2 = Instantiate(prefBoccetta,pos,Quaternion.identity) as GameObject;
							
								boccettina = boccGb2;
							}else if(!boccGb1.activeSelf){
								boccettina = boccGb1;
							}else boccettina = boccGb2;
							
							boccettina.SetActive(true);
							
							boccettina.transform.parent = cubeTrans;
							
							// In spike levels, contaTraSpikes is 1 right after a spike on this
							// tile. Requiring more than 1 means a ground position is used only on
							// tiles without a fresh spike. It is also used for the first
							// nBoccetteATerra bottles, and otherwise for 25% of them; all others
							// float.
							if( (contaTraSpikes > 1) && ( (Random.value > 0.75f) || (boccettePassate < nBoccetteATerra) ) )pos = GameStats.posBoccetta;
							else pos = GameStats.posBoccetta_air;
							
							boccettina.transform.localPosition = pos;
							
							boccettePassate++;
						
					}//if contaTileBocc
					
					//BONUS CUORE/BOMBOLA
					
					if( putBoccetta ){
						
						// There is only one bonus object. It is created on first use. If it is
						// still active, it is moved here and its bonus is changed; otherwise it is
						// reactivated. A new threshold is then drawn.
						if( (nTilesBonus >= nTilesPerBonus) && !GameStats.noBonus ){
							nTilesBonus = 0;
							
							putBoccetta = false;
							
							nTilesPerBonus = Random.Range(GameStats.nTilesPerBonus_min,GameStats.nTilesPerBonus_max);
							
							Vector3 posCuore = cubeTrans.position;
							
							if(cuoreRosso == null){
								
								cuoreRosso = Instantiate(prefBonusGenerico, posCuore, Quaternion.identity) as GameObject;
								
								bonusGenScript = (BonusGenericoScript)cuoreRosso.GetComponent(typeof(BonusGenericoScript));
								
							}else if(cuoreRosso.activeSelf){
								StartCoroutine(bonusGenScript.ChangeRandomBonus());
							}else{
								cuoreRosso.SetActive(true);
							}
							
							cuoreRosso.transform.parent = cubeTrans;
							
							cuoreRosso.transform.localPosition = GameStats.posCuore;
						
						}else{
							
							// A black bottle comes after 42% of the bonus spacing. Example:
							// nTilesPerBonus 60 gives 25.2, so the 26th counted tile. A green
							// bottle comes every 16 counted tiles.
							if( nTileBoccettaNera >= (nTilesPerBonus * 0.42f) ){
							
								nTileBoccettaNera = 0;
								
								putBoccetta = false;
								
								Vector3 posBoccettaN = cubeTrans.position;
								
								GameObject bocN = Spawner.Spawn(boccettaNera,posBoccettaN,Quaternion.identity);
								
								bocN.transform.parent = cubeTrans;
								
								if( (contaTraSpikes > 1) && (Random.value > 0.5f) )posBoccettaN = GameStats.posBoccetta;
								else posBoccettaN = GameStats.posBoccetta_air;
								
								bocN.transform.localPosition = posBoccettaN;
								
							}else if( nTileBoccettaOscilla >= 16) {
								
								nTileBoccettaOscilla = 0;
								
								putBoccetta = false;
								
								Vector3 posBoccettaO = cubeTrans.position;
								
								GameObject bocV = Spawner.Spawn(boccettaVerde,posBoccettaO,Quaternion.identity);
								
								bocV.transform.parent = cubeTrans;
								
								if( (contaTraSpikes > 1) && (Random.value > 0.5f) )posBoccettaO = GameStats.posBoccetta;
								else posBoccettaO = GameStats.posBoccetta_air;
								
								bocV.transform.localPosition = posBoccettaO;
								
							}//nTilesPerOscilla
							
						}
						
					}//if contaTileBonus
				
				}//putBoccetta
				
			}else{//no prev
				
				cubeTrans.Translate(xShifting,0,0);
				
			}//else no prev
			
			currCube = tileSc.next_tile;
			
		}//while
		
		// Every tile moved by the same amount this frame, so the last xShifting also moves the
		// floors once the fixed phase has ended.
		if(do_infinite_ended)Spawner.MoveFloors(xShifting, floorPrefab);
		
		//change speed
		
		if(changeSpeed){
			
			// Moves the current speed by diffSpeed per second and clamps it at tileSpeed. Example:
			// from 15 toward 17 at 1.8, it takes about 1.1 s. If the sign of diffSpeed points away
			// from the target, the first check already passes and the speed snaps to tileSpeed.
			GameStats.currentTileSpeed += diffSpeed * Time.deltaTime;
			GameStats.kmSpeed = GameStats.currentTileSpeed * 0.5f;
			
			if(diffSpeed >= 0){
				
				if(GameStats.currentTileSpeed >= GameStats.tileSpeed){
					GameStats.currentTileSpeed = GameStats.tileSpeed;
					changeSpeed = false;
				}
				
			}else{
				
				if(GameStats.currentTileSpeed <= GameStats.tileSpeed){
					GameStats.currentTileSpeed = GameStats.tileSpeed;
					changeSpeed = false;
				}
				
			}//else
			
		}//changespeed
		
	}//update
	
	/// <summary>
	/// Plans the next group after a gap tile at xPosTileCorrente: it refreshes level settings, may
	/// change the look, picks a length, fills arr_grs and spawns the group's floor. While hideTiles
	/// is set, it plans an empty group instead.
	/// </summary>
	private void creaGroup(float xPosTileCorrente){
		
		contaGruppi ++;
		
		if(!GameStats.hideTiles){
		
			setLevel(GameStats.currentLevel);
		
			//modifiche da applicare ora
			if(tileVariante > 0){
				
				// With a 50% chance, the level's variant look replaces the base look for this
				// group.
				if(Random.value >= 0.5f){
			
					switch(tileVariante){
						case 1:// pisolo
						tipo = 512;
	    				fileTexture = 0;
						break;
						
						case 2:// fab
						tipo = 0;
	    				fileTexture = 0;
						break;
						
						case 3:
						tipo = 0;
	    				fileTexture = 1;
						break;
						
						default:
						break;
					}
				
				}
			
			}//variante
		
			// The darker look lasts for this group only, since setLevel resets posGfx on every
			// call; for levels 1–15 it also resets new_colore.
			if(Random.value > 0.75f && GameStats.currentLevel < 12){
				posGfx = new Vector3(0f,0f,2f);
		
				tipo = 512;
		    	fileTexture = 3;
			
				new_colore = GameColors.darknessColor;
			}//if tile oscura
		
		
			// Length is in [gr_minW, gr_maxW). It must be at least 2: with 1, the single entry is
			// overwritten by 0, and with 0 the first array write goes out of range.
			int l_tot_gr = Random.Range(GameStats.gr_minW,GameStats.gr_maxW);
		
			if(GameStats.creaGrTileLungoN){
				l_tot_gr = GameStats.n_TileLunga;
				if(GameStats.liberaLaStrada)GameStats.hideTiles = true;
			}
			
			// Counts short groups in a row; the fourth one is replaced with tileLungaSalvezza
			// tiles. Example: with maxCorte 5, lengths 3, 4, 3, 4 make the last one 8.
			if(l_tot_gr < maxCorte)contaTileCorte ++;
			else contaTileCorte = 0;
			
			if(contaTileCorte == 4){
				l_tot_gr = tileLungaSalvezza;
				contaTileCorte = 0;
			}
		
			nTileGrNuovo = l_tot_gr;

			arr_grs = new int[l_tot_gr];

			// contaTile starts at the last index, because UpdateMe reads arr_grs backward.
			contaTile = l_tot_gr - 1;

			if(fileTexture == 1 )arr_grs[0] = 14;
			else arr_grs[0] = numTilesGfx;
			
			int casuale = 0;

			// Fills the middle entries with columns 1..numTilesGfx-1, with no two neighbours
			// equal. The end entries are set separately as edge markers.
			for(int i=1;i<contaTile;i++){
				casuale = Random.Range(1,numTilesGfx);
				while(casuale == arr_grs[i-1])
					casuale = Random.Range(1,numTilesGfx);
			
				arr_grs[i] = casuale;
			}
		
			// no centro
			casuale = 0;
			arr_grs[contaTile] = casuale;
		
		
			currTipo = tipo;
		
			currTexture = fileTexture;	
		
		
			if(typeof(Spawner) != null){	
			
				GameObject prevFloor = Spawner.Spawn(floorPrefab,Vector3.zero,Quaternion.identity);
				prevFloor.transform.parent = myTransform;
			
				float cubeTransX = xPosTileCorrente;
			
	    		// The group starts one width plus distanziatore right of the gap tile. Its centre
	    		// is at xPos + distanziatore + w/2 + n·w/2. The collider is one unit longer than
	    		// the group, so it reaches half a unit past each end. Example: x 50, w 5.333, n
	    		// 10, distanziatore 3 give centre 82.33 and size 54.33.
	    		prevFloor.transform.position = new Vector3(cubeTransX + dim_singolaTile.x * ( 1 + nTileGrNuovo * 0.5f)- dim_singolaTile.x * 0.5f + GameStats.distanziatore,posy + dim_singolaTile.y * 0.22f,posz);
	    								
	    		BoxCollider bx = (BoxCollider)prevFloor.collider;
	    		bx.center = Vector3.zero;
	    		bx.size = new Vector3(dim_singolaTile.x * nTileGrNuovo + 1, 1, 10);
		    	
			}//Spawner
			
		}else{
			
			// Empty group: the next recycled tile is another gap tile. After numTileBaratro of
			// these, normal groups return, the next one starts at tile_minY, and spikes are held
			// back for five extra tiles.
			contaTile = -1;
			
			tileVuote ++;
			
			if(tileVuote >= GameStats.numTileBaratro){
				GameStats.lowYtile = true;
				GameStats.hideTiles = false;
				tileVuote = 0;
				contaTraSpikes = -5;
			}
			
		}//else
		
	}//creaGroup
	
	/// <summary>
	/// Writes the tuning for a level. Common defaults come first, then the level's case, then
	/// game-mode overrides. A level outside 1–15 keeps the previous tipo, fileTexture, colour and
	/// widths, and gets only the defaults.
	/// </summary>
	public void setLevel(int level){
		
		cLevel = level;
		
		//costanti
		posGfx = new Vector3(0f,0f,3f);
		
		GameStats.levelWIthSpikes = false;
		
		putBoccettaNera = false;
		putBoccettaOscilla = false;
		
      	// The net default is spikes on; levels 5 and 7 turn them off again.
      	GameStats.levelWIthSpikes = true;
		GameStats.nTileBoccetta = 21;
		GameStats.spazioTraSpikes = 4;
		diffSpeed = 1.8f;
		
		// These two checks read GameStats.currentLevel, not the level argument.
		if(GameStats.currentLevel > 5){
			GameStats.levelWithBarricade = true;
		}else{
			GameStats.levelWithBarricade = false;
		}
		
		if(GameStats.currentLevel > 3){
			GameStats.levelWithPulloutSpikes = true;
		}else{
			GameStats.levelWithPulloutSpikes = false;
		}
		
		switch(level){

    		case 1:
			tipo = 512;
	    	fileTexture = 0;
	    	tileVariante = 0;
			
			new_colore = Color.white;
			
			GameStats.hDiffTraTiles = -4;
			
			GameStats.gr_minW = 15;
			GameStats.gr_maxW = 25;
			GameStats.tileSpeed = 15 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 3f;
			
			GameStats.spazioTraSpikes = 15;
			
			GameStats.nTileBoccetta = 21;
			
			GameStats.nTilesPerBonus_min = 65;
			GameStats.nTilesPerBonus_max = 110;
    		
			GameStats.tile_maxDiffY = 2;
			break;
			
	    	case 2:
	    	GameStats.gr_minW = 15;
			GameStats.gr_maxW = 20;
			
			tipo = 0;
		    fileTexture = 0;
		    tileVariante = 1;
			
			GameStats.tileSpeed = 16 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 6f;
	    	
	    	new_colore = Color.white;
			
			GameStats.spazioTraSpikes = 12;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 21;
			
			GameStats.nTilesPerBonus_min = 60;
			GameStats.nTilesPerBonus_max = 90;
			
			GameStats.tile_maxDiffY = 3;
	    	break;
			
	    	case 3:
	    	GameStats.gr_minW = 3;
			GameStats.gr_maxW = 23;
			
			tipo = 512;
		    fileTexture = 0;
		    tileVariante = 2;
		    
		    GameStats.tileSpeed = 17 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 7.5f;

	    	new_colore = new Color(1,0.98f,0.6f,1);
			
			GameStats.spazioTraSpikes = 10;
			
			GameStats.hDiffTraTiles = 1;
			
			GameStats.nTileBoccetta = 22;
			
			GameStats.nTilesPerBonus_min = 55;
			GameStats.nTilesPerBonus_max = 80;
			
			GameStats.tile_maxDiffY = 4;//SALIAMO
	    	break;
			
	    	case 4:
	    	
	    	GameStats.gr_minW = 3;
			GameStats.gr_maxW = 5;
			
			tipo = 0;
		    fileTexture = 0;
		    tileVariante = 0;
		    maxCorte = 5;
		    tileLungaSalvezza = 9;
		    
		    GameStats.tileSpeed = 18 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 3f;
	    	
		    new_colore = new Color(0.72f,0.97f,0.97f,1);
			putBoccettaNera = true;
			
			GameStats.spazioTraSpikes = 40;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 21;
			
			GameStats.nTilesPerBonus_min = 50;
			GameStats.nTilesPerBonus_max = 70;
			
			GameStats.tile_maxDiffY = 6;
	    	break;

	    	case 5:
	    	// Levels 5, 8 and 12 negate diffSpeed, so the ramp in UpdateMe slows the tiles down to
	    	// the new tileSpeed.
	    	diffSpeed *= -1;
	    	
	    	GameStats.gr_minW = 7;
			GameStats.gr_maxW = 13;
			
			tipo = 512;
		    fileTexture = 0;
		    tileVariante = 0;
		    
		    GameStats.tileSpeed = 16 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 5.5f;
	    	
		    new_colore = new Color(0.86f,0.50f,0.27f,1);
			
			GameStats.spazioTraSpikes = 8;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 20;
			
			GameStats.nTilesPerBonus_min = 50;
			GameStats.nTilesPerBonus_max = 65;
			
			GameStats.levelWIthSpikes = false;
			
			GameStats.tile_maxDiffY = 5;//SCENDIAMO
	    	break;
			
	    	case 6:
			GameStats.gr_minW = 4;
			GameStats.gr_maxW = 16;
			
			tipo = 512;
		    fileTexture = 0;
		    tileVariante = 2;
		    maxCorte = 8;
		    tileLungaSalvezza = 10;
		    
		    GameStats.tileSpeed = 17 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 5f;
	    	
		    new_colore = new Color(0.76f,0.98f,0.77f,1);
			
			GameStats.spazioTraSpikes = 10;
			
			GameStats.hDiffTraTiles = 2;
			
			GameStats.nTileBoccetta = 21;
			
			GameStats.nTilesPerBonus_min = 50;
			GameStats.nTilesPerBonus_max = 60;
			
			putBoccettaOscilla = true;
				
			GameStats.tile_maxDiffY = 5;	
	    	break;
			
			case 7:
			GameStats.gr_minW = 2;
			GameStats.gr_maxW = 7;
			
			maxCorte = 25;
		    tileLungaSalvezza = 6;
			
			tipo = 0;
		    fileTexture = 0;
		    tileVariante = 0;
		    
		    GameStats.tileSpeed = 18 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 3;
	    	
		    new_colore = new Color(0.93f,0.4f,0.41f,1);
			
			putBoccettaNera = true;
			
			GameStats.spazioTraSpikes = 8;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 19;
			
			GameStats.nTilesPerBonus_min = 50;
			GameStats.nTilesPerBonus_max = 60;
				
			GameStats.levelWIthSpikes = false;
			
			GameStats.tile_maxDiffY = 6;//ultime 1	
	    	break;
			
			case 8:
	    	diffSpeed *= -1;
	    	
			GameStats.gr_minW = 16;
			GameStats.gr_maxW = 30;
			
			tipo = 512;
		    fileTexture = 1;
		    tileVariante = 0;
		    posGfx = GameStats.posGfxTorri;
		    
		    GameStats.tileSpeed = 15 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 6f;
	    	
		    new_colore = new Color(0.92f,0.66f,0.56f,1);
			
			GameStats.spazioTraSpikes = 8;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 20;
			
			GameStats.nTilesPerBonus_min = 45;
			GameStats.nTilesPerBonus_max = 60;
			
			GameStats.tile_maxDiffY = 5;
				
	    	break;
			
			case 9:
			GameStats.gr_minW = 4;
			GameStats.gr_maxW = 12;
			
			tipo = 0;
		    fileTexture = 0;
		    tileVariante = 3;
		    
		    GameStats.tileSpeed = 17 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 6f;
	    	
		    new_colore = new Color(0.74f,0.62f,0.28f,1);
			
			GameStats.spazioTraSpikes = 7;
			
			GameStats.hDiffTraTiles = 1;
			
			GameStats.nTileBoccetta = 24;
			
			GameStats.nTilesPerBonus_min = 40;
			GameStats.nTilesPerBonus_max = 55;
				
			putBoccettaOscilla = true;
			
			GameStats.tile_maxDiffY = 6;//scalino in piu
	    	break;
			
			case 10:
	    	
			GameStats.gr_minW = 16;
			GameStats.gr_maxW = 23;
			
			tipo = 512;
		    fileTexture = 0;
		    tileVariante = 0;
		    
		    GameStats.tileSpeed = 19 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 4f;
	    	
		    new_colore = new Color(0.52f,0.76f,0.77f,1);
			putBoccettaNera = true;
			
			GameStats.spazioTraSpikes = 7;
			
			GameStats.hDiffTraTiles = 1;
			
			GameStats.nTileBoccetta = 22;
			
			GameStats.nTilesPerBonus_min = 40;
			GameStats.nTilesPerBonus_max = 50;
					
			GameStats.tile_maxDiffY = 6;
	    	break;
			
			case 11:
			
			GameStats.gr_minW = 3;
			GameStats.gr_maxW = 8;
			
			tipo = 0;
		    fileTexture = 0;
		    tileVariante = 0;
		    maxCorte = 5;
		    tileLungaSalvezza = 9;
		    
		    GameStats.tileSpeed = 21 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 4f;
	    	
		    new_colore = Color.white;
			
			GameStats.spazioTraSpikes = 12;
			
			GameStats.hDiffTraTiles = 2;
			
			GameStats.nTileBoccetta = 17;
			
			GameStats.nTilesPerBonus_min = 35;
			GameStats.nTilesPerBonus_max = 50;
				
			putBoccettaOscilla = true;
			
			GameStats.tile_maxDiffY = 8;
			break;
			
			case 12:
	    	diffSpeed *= -1;
	    	
			GameStats.gr_minW = 12;
			GameStats.gr_maxW = 24;
			
			tipo = 512;
		    fileTexture = 0;
		    tileVariante = 0;
		    
		    GameStats.tileSpeed = 18 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 5f;
	    	
		    new_colore = new Color(0.49f,0.92f,0.65f,1);
			
			GameStats.spazioTraSpikes = 11;
			
			GameStats.hDiffTraTiles = 2;
			
			GameStats.nTileBoccetta = 19;
			
			GameStats.nTilesPerBonus_min = 30;
			GameStats.nTilesPerBonus_max = 45;
					
			GameStats.tile_maxDiffY = 7;
	    	break;
			
			case 13:
			GameStats.gr_minW = 4;
			GameStats.gr_maxW = 26;
			
			tipo = 512;
		    fileTexture = 1;
		    tileVariante = 0;
		    posGfx = GameStats.posGfxTorri;
		    
		    GameStats.tileSpeed = 19 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 7f;
	    	
		    new_colore = Color.white;
			
			GameStats.spazioTraSpikes = 10;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 23;
			
			GameStats.nTilesPerBonus_min = 28;
			GameStats.nTilesPerBonus_max = 40;
				
			putBoccettaNera = true;
			putBoccettaOscilla = true;
			
			GameStats.tile_maxDiffY = 5;//ULTIME2
	    	break;
			
			case 14:
			GameStats.gr_minW = 6;
			GameStats.gr_maxW = 18;
			
			tipo = 512;
		    fileTexture = 1;
		    tileVariante = 3;
		    posGfx = GameStats.posGfxTorri;
		    
		    GameStats.tileSpeed = 20 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 5f;
	    	
		    new_colore = new Color(0.78f,0.52f,0.38f,1);
			
			GameStats.spazioTraSpikes = 9;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 23;
			
			GameStats.nTilesPerBonus_min = 25;
			GameStats.nTilesPerBonus_max = 35;
					
			GameStats.tile_maxDiffY = 6;
			break;
			
			case 15:
			GameStats.gr_minW = 25;
			GameStats.gr_maxW = 35;
			
			tipo = 512;
		    fileTexture = 1;
		    tileVariante = 3;
		    posGfx = GameStats.posGfxTorri;
		    
		    GameStats.tileSpeed = 20 + GameStats.extraTileSpeed;
			GameStats.distanziatore = 5f;
	    	
		    new_colore = new Color(0.78f,0.52f,0.38f,1);
			
			GameStats.spazioTraSpikes = 10;
			
			GameStats.hDiffTraTiles = 0;
			
			GameStats.nTileBoccetta = 23;
			
			GameStats.nTilesPerBonus_min = 125;
			GameStats.nTilesPerBonus_max = 235;
			
			// creaGroup calls setLevel for every visible group, so on this level the flag is set
			// again each time, and each following group also starts at tile_minY.
			GameStats.lowYtile = true;
					
			GameStats.tile_maxDiffY = 5;
			break;
			
    	}//switch
    	
    	GameLevels.setLevel(level);
    	
    	if(GameStats.currentGameMode == GameStats.MODE_EXTREME){
		
			GameStats.nTilesPerBonus_min = 14;
			GameStats.nTilesPerBonus_max = 18;
			
    	}
		
		if(GameStats.currentGameMode == GameStats.MODE_TURBO){
			
			// Turbo speed ignores the level's base speed. Example: level 8 gives 24 + 2 = 26.
			GameStats.tileSpeed = 24 + (GameStats.currentLevel / 4f);
			
			GameStats.spazioTraSpikes += 10;
			
			GameStats.nTileBoccetta -= 3;
			
			GameStats.nTilesPerBonus_min -= 7;
			GameStats.nTilesPerBonus_max -= 10;
			
		}
		
		if(GameStats.currentGameMode == GameStats.MODE_INFINITY){
			
			// gr_minW is in 3..14. gr_maxW is drawn from gr_minW up to gr_minW plus 2..19, so
			// groups are never shorter than 3 in this mode.
			GameStats.gr_minW = Random.Range(3,15);
			GameStats.gr_maxW = Random.Range(GameStats.gr_minW,GameStats.gr_minW + Random.Range(2,20));
			
			tipo = (Random.value <= 0.5f)?0:512;
		    fileTexture = Random.Range(0,2);
		    tileVariante = Random.Range(0,4);
		    posGfx = GameStats.posGfxTorri;
		}
		
		GameColors.sunTileColor = new_colore;
		
	}//setLevel
	
	
	/// <summary>
	/// Cancels the pending Invoke calls of this component: the delayed build and the delayed end of
	/// the fixed phase.
	/// </summary>
	public void StopMeToKill(){
		
		CancelInvoke("creaTileOnStage");
		
		CancelInvoke("StopInfiniteTileLoop");
		
	}
	
	public void Main(){
		
	}//main

}//main class
