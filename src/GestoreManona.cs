/*
 * Drives a giant hand's attack on the hero as a chain of HOTween tweens. Entra plays the entry
 * along the "ManonaEntra" path and then hides the hand. AttaccaHero shows it again, tilts the
 * colossus or its head, and starts StartTweens. StartTweens uses conta as a stage counter: it
 * moves the hand through the four points computed in Start, with durations from tempi, and
 * re-enters itself on each tween's completion until a final strike at the hero. A hit reported
 * through ColpoASegno runs Colpito, while a finished strike runs UccisoHero; both end in
 * ResetElems, which restores the hand and halo. Coordination with the rest of the game goes
 * through static GameStats flags such as colosso_EntraMano, elem_dontInterfere and tile_maxY.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GestoreManona : MonoBehaviour
{
	public GameObject colossoObj;
	public Transform colossoTr;
	public GameObject myGameobj;
	public Transform testa3D;
	public GameObject mano3D;
	public Transform aloneTr;
	public GameObject aloneGfx;
	/// <summary>
	/// World depth of the hand; every waypoint's z is derived from it with small offsets (+4 on
	/// approach, -4 for the last point, -2.5 for the strike).
	/// </summary>
	public int posManoZ = 30;
	public GameObject uiHud;
	private HudManager hudMan;
	public GameObject gestoreSwipe;
	public string aniDoloreLatoSin = "Morso2";
	public string aniDoloreLatoDx = "Morso1";
	public string aniChiusura;
	public string aniSpasmo;
	public string aniApre1;
	public string aniApre2;
	public string startAnimaz;
	
	public Collider myCol;
	private Animation myAnims;
	private AudioSource mySfx;
	private Transform myTransform;
	private Vector3 aPosition;
	private Vector3 startPos;
	private Vector3 endPos;
	/// <summary>
	/// Stage targets indexed by conta: 0 far off-screen right, 1 just off-screen right, 2 near the
	/// right edge, 3 the strike area, which AttaccaHero rewrites on each attack.
	/// </summary>
	private Vector3[] posizioni;
	/// <summary>
	/// Durations for the four stages, summing to 1+1+3+7 = 12 seconds, the same as tempoTweenAlert,
	/// so the halo shrink spans the whole approach.
	/// </summary>
	private float[] tempi; 
	/// <summary>
	/// Stage counter for StartTweens: 0 to 3 pick a waypoint, 4 triggers the strike and wraps back
	/// to 0; Colpito also resets it so a hit restarts from stage 0.
	/// </summary>
	private int conta = 0;
	public AudioSource sfxDolore;
	/// <summary>
	/// Kept so ColpoASegno can pause the strike tween while it is pending.
	/// </summary>
	private Tweener twFinale;
	
	private Sequence twAlone;
	
	public GameObject mossaFinale;
	public GameObject mossaCerchioDellaMorte;
	public GameObject gestLvl;
	public GameObject manonaFront;
	public GameObject manonaFront3D;
	public GameObject manonaFrontTrigger;
	/// <summary>
	/// Set by OnEndChapter so the level-14+ ending is started only once, even though ResetElems
	/// runs after every attack.
	/// </summary>
	private bool inTheEnd = false;

	private float tempoTweenAlert = 12;

	// Use this for initialization
	void	Start ()
	{

		GameStats.colosso_EntraMano = false;
		
		myTransform = myGameobj.transform;
		myAnims = mano3D.animation;
		mySfx = myGameobj.audio;
		hudMan = uiHud.GetComponent<HudManager>();

		// Screen y stays 0 for the first two points, so they sit at the bottom edge; with
		// Screen.width 1920 the x values are 2460 and 2220 pixels, both outside the view.
		Vector3 aScreenPos = Vector3.zero;
		aScreenPos.x = Screen.width + 540;
		// Depth 0 in the screen point is used only to get x and y; z is overwritten right after.
		startPos = Camera.main.ScreenToWorldPoint( new Vector3(aScreenPos.x, aScreenPos.y, 0));

		startPos.z = posManoZ;

		posizioni = new Vector3[4];
		posizioni[0] = startPos;

		aScreenPos.x = Screen.width + 300;
		aPosition = Camera.main.ScreenToWorldPoint( new Vector3(aScreenPos.x, aScreenPos.y, 0));
		
		aPosition.z = posManoZ+4;
		posizioni[1] = aPosition;

		aScreenPos.y = 200;
		aScreenPos.x = Screen.width -100;
		aPosition = Camera.main.ScreenToWorldPoint( new Vector3(aScreenPos.x, aScreenPos.y, 0));
		
		aPosition.z = posManoZ + 4;
		posizioni[2] = aPosition;
		
		aScreenPos.y = 200;
		aScreenPos.x = Screen.width * 0.5f; 
		aPosition = Camera.main.ScreenToWorldPoint( new Vector3(aScreenPos.x, aScreenPos.y, 0));
		
		aPosition.z = posManoZ + 4;
		posizioni[3] = aPosition; 

		endPos = posizioni[1];

		tempi = new float[]{1f, 1f, 3f, 7f};
        	
		tempoTweenAlert = 12;
	}
	
	/// <summary>
	/// Moves the hand along the path for 4 seconds; OnEndEntra then parks it at a fixed spot,
	/// mirrored on x, and deactivates the 3D model until AttaccaHero.
	/// </summary>
	public void Entra()
	{
		HOTween.To(
			myTransform
			, 4f
			, new TweenParms().Prop("position", new PlugVector3Path(iTweenPath.GetPath("ManonaEntra"), EaseType.EaseInOutQuad, PathType.Curved))
			.OnComplete(OnEndEntra)
			);
		
		myAnims.Play(aniApre2);
		// Switches to the closing animation 0.8 seconds into the opening one.
		Invoke("OnPlayAnim", 0.8f);
	}

	void OnPlayAnim()
	{
		myAnims.Play(aniChiusura);
	}

	void OnTimeReducer()
	{
		Time.timeScale = 0.2f;
	}

	void OnEndEntra()
	{
		Time.timeScale = 1;
		myTransform.position = new Vector3(58,-4.7f, 40);
		myTransform.rotation = Quaternion.identity;
		myTransform.localScale = new Vector3(-1,1,1);
		mano3D.SetActive(false);
	}
	
	public IEnumerator AttaccaHero(Vector3 posHero)
	{
		// Does nothing when the hero is already being eaten, so no stage chain starts in that
		// case.
		if(!GameStats.becomeMeal)
		{
			GameStats.elem_dontInterfere = true;
			
			mano3D.SetActive(true);
			
			// Raises the tile ceiling while the hand is present; ResetElems restores it from
			// save_tileMaxY.
			GameStats.tile_maxY = GameStats.tile_maxY_withHand;
			
			yield return new WaitForSeconds(2.5f);

			Vector3 posUltima = posizioni[3];
			posUltima.x = posHero.x;
			// The strike area is the camera centre at a depth 4 units nearer than posManoZ.
			posUltima = GameStats.centroCamera;
			posUltima.z = posManoZ - 4;
			posizioni[3] = posUltima;

			// Below level 14 the whole colossus rotates; from 14 on only the head tilts (relative
			// rotation) and the hand's x scale is flipped back to 1, undoing the -1 set in
			// OnEndEntra. Either tween waits 2 seconds and calls OnRuotaTesta when done.
			if(GameStats.currentLevel < 14)
			{
				TweenParms piegaTwParms = new TweenParms();
				piegaTwParms.OnComplete(OnRuotaTesta);
				piegaTwParms.Delay(2f);
	
				piegaTwParms.Prop("rotation", new Vector3(-10, 33, 0), false);
				HOTween.To(colossoTr, 3, piegaTwParms);
			}
			else
			{

				if(GameStats.currentLevel == 14)
				{
					//ruota verso sinistra
					Transform boccaTr = mano3D.transform;
					boccaTr.Rotate( Vector3.forward, -20);
					boccaTr.Rotate( Vector3.up, 15);
				}

				Vector3 sc3Dx = myTransform.localScale;
				sc3Dx.x = 1;
				myTransform.localScale = sc3Dx;
				
				TweenParms piegaTestaTwParms = new TweenParms();
				piegaTestaTwParms.OnComplete(OnRuotaTesta);
				piegaTestaTwParms.Delay(2f);
				
				piegaTestaTwParms.Prop("localRotation", new Vector3(8, -8, 0), true);
				HOTween.To(testa3D, 3, piegaTestaTwParms);
			}

			
			mySfx.PlayDelayed(1);

			// Starts the stage chain immediately, while the tilt tween is still in its delay.
			StartTweens();
		}
	}

	/// <summary>
	/// Moves the front hand to the hero's x and y at depth 10 in 0.6 seconds, then enables its
	/// trigger; skipped if the hero is dead.
	/// </summary>
	void SchiacciaConManonaFront()
	{
		if(!GameStats.heroIsDead)
		{

			manonaFront.SetActive(true);
			manonaFront3D.animation["manoEntra"].speed = 1.4f;
			HOTween.To(manonaFront.transform
				, 0.6f
				, new TweenParms()
				.Prop("position", new Vector3(GameStats.hero.transform.position.x
					, GameStats.hero.transform.position.y
					, 10)
					)
				.OnComplete(OnEndManonaFront)
				);
		}
	}
	void OnEndManonaFront()
	{
		manonaFrontTrigger.SetActive(true);
		manonaFront3D.animation.CrossFade("manoApre3", 1);
	}
	void OnRuotaTesta()
	{
		GameStats.colosso_EntraMano = true;	
		GameStats.colossoDondola = false;
	}
	
	void StartTweens()
	{
		// With the hero dead, the chain stops here and no further tween is queued.
		if(!GameStats.heroIsDead)
		{
			if(conta == 0)
			{

				myCol.enabled = true;
				
				// The halo starts as wide as the screen, red, then shrinks to half width from 0.3
				// s to 12 s (tempoTweenAlert minus the 0.3 s offset), a countdown for the player
				// to swipe.
				float aScale = GameStats.screenSize.x;
				aloneTr.localScale = new Vector3(aScale, aScale, 1);
				aloneGfx.renderer.material.color = Color.red;
				
				twAlone = new Sequence( new SequenceParms() );
				
				twAlone.Insert(0, HOTween.To(aloneTr
					, 0.15f
					, new TweenParms().Ease(EaseType.EaseInOutSine).Prop("position", new Vector3(0, 0, 3), true)
					)
					);
				
				aScale = GameStats.screenSize.x * 0.5f;
				twAlone.Insert(0.3f, HOTween.To(aloneTr
					, tempoTweenAlert - 0.3f
					, new TweenParms().Ease(EaseType.EaseInOutSine).Prop("localScale", new Vector3(aScale, aScale, 1))
					)
					);
				twAlone.Play();
			}

			if(conta <= 3)
			{
				// For conta 1 on level 14 and above, this target is replaced below by a teleport
				// to the left of bordoSin, 15 lower and 15 deeper, so the hand comes in from the
				// other side.
				endPos = posizioni[conta];
			
				if(conta == 2)
				{
					myAnims.CrossFade("manoApre3", 1);
				}
				else if(conta == 3)
				{
					gestoreSwipe.SetActive(true);
					gestoreSwipe.GetComponent<SwipeDetector>().StartAttack();
				}
				else if(conta == 1)
				{
					
					myAnims.CrossFade(startAnimaz, 2);
					
					hudMan.ShowInfoAttacco("SWIPE OVER!");
					
					if(GameStats.currentLevel >= 14)
					{
						Vector3 posPartenza = myTransform.position;
						posPartenza = endPos = new Vector3(GameStats.bordoSin - 10f ,posPartenza.y - 15, posPartenza.z + 15); 
						myTransform.position = posPartenza;
					}
					
				}
				
				// Example: conta 2 moves the hand to posizioni[2] in 3 seconds, then conta becomes
				// 3 and completion re-enters this method for the 7-second final approach.
				float tempoTween = tempi[conta];
				
				
				TweenParms prm = new TweenParms();
				prm.OnComplete(OnRuotaTesta);
				prm.Id("twManonaAttack");
				prm.Prop("position", endPos, false);
				// Completion re-enters StartTweens, which is how each stage starts the next.
				prm.OnComplete(StartTweens);
				prm.OnUpdate(OnUpdateAttack);
				
				HOTween.To(myTransform, tempoTween, prm);
				
				conta ++;
			}
			else
			{
				// After the fourth stage, the hand closes fast and lunges to 2 units above and
				// right of the hero in 0.2 s after a 0.3 s delay; completion calls UccisoHero.
				if(GameStats.hero)  
				{
					myAnims[aniChiusura].speed = 2;
					myAnims.CrossFade(aniChiusura, 0.6f);
					
					Vector3 posAttacco = posizioni[3];
					posAttacco.x = GameStats.hero.transform.position.x + 2;
					posAttacco.y = GameStats.hero.transform.position.y + 2;
					posAttacco.z = posManoZ -2.5f;
					
					TweenParms tn = new TweenParms();
					tn.OnComplete(UccisoHero);
					tn.Delay(0.3f);
					
					tn.Prop("position", posAttacco, false);
					tn.Ease(EaseType.EaseInOutBack);
					tn.Id("twSchiaccia");
					
				
					twFinale = HOTween.To(myTransform
					  , 0.2f
					  , tn);
				
				}
				
				// Wraps the counter even when no hero exists, so the next call starts again at
				// stage 0.
				conta =0;
			}
		}
		else
		{
			myAnims.Stop();
		}
	}

	void UccisoHero()
	{
		Camera cam = Camera.main;
		cam.GetComponent<FadeCameraGame>().FadeDaRosso();
		// Invoke runs on scaled time, so the delay stretches under a reduced timeScale.
		Invoke("ResetElems", 0.5f);
	}

	void OnUpdateAttack()
	{
		// Runs every tween update; it only stops the animation, the movement tween keeps going.
		if(GameStats.heroIsDead || GameStats.becomeMeal)
		{
			myAnims.Stop();
		}
	}

	public void PlaySpasmo()
	{
		myAnims.CrossFade(aniSpasmo, 0.3f);	
	}
	public void ColpoASegno()
	{
		
		if(!GameStats.heroIsDead)
		{
			// Cancels every tween on the hand, stopping whichever stage or strike was running.
			HOTween.Kill(myTransform);
			
			myCol.enabled = false;
			
			if(HOTween.GetTweensById("twSchiaccia", false).Count > 0)
			{
				twFinale.Pause();
			}
			
			sfxDolore.Play();
			
			StartCoroutine( Colpito() );
		}
		
	}
	IEnumerator Colpito()
	{
		hudMan.HideInfoAttacco();
		
		GameStats.elem_dontInterfere = false;
		
		// Pushes the hand back to posManoZ depth before the recoil.
		Vector3 posCheNonNUoce = myTransform.position;
		posCheNonNUoce.z = posManoZ;
		myTransform.position = posCheNonNUoce;
		
		float aScale = GameStats.screenSize.x; 
		HOTween.To(aloneTr, 0.3f, new TweenParms().Ease(EaseType.EaseInOutSine).Prop("localScale", new Vector3(aScale, aScale, 1)));
		
		// Next attack restarts from stage 0 instead of continuing the interrupted chain.
		conta = 0;
		
		if(GameStats.currentLevel < 14)
		{
			testa3D.animation.CrossFade(aniDoloreLatoSin, 0.2f);
		}
		else
		{
			testa3D.animation.CrossFade(aniDoloreLatoDx, 0.2f);
		}
		
		myAnims.CrossFade(aniSpasmo, 0.3f);
		
		yield return new WaitForSeconds(0.1f);
		// Half-speed slow motion for the recoil; ResetElems sets timeScale back to 1.
		Time.timeScale = 0.5f;
		
		// Both tweens are relative: first a 0.5 s twist and drop, then after 0.5 s a rise, ending
		// in ResetElems.
		HOTween.To(myTransform, 0.5f, new TweenParms()
			.Prop("rotation", new Vector3( 85, 0, -65), true)
			.Prop("position", new Vector3( 20, -20, 0), true)
			);
		
		HOTween.To(myTransform
			, 0.6f
			, new TweenParms()
			.Prop("position", new Vector3( myTransform.position.x + 1, 20,  10), true)
			.Delay(0.5f)
			.OnComplete(ResetElems)
			);
		
	}
	
	void ResetElems()
	{
		Time.timeScale = 1;
		// Counted on both endings, after a hit (Colpito) and after a strike (UccisoHero).
		ScoreContainer.handsInARow ++;
		
		gestoreSwipe.SetActive(false);
		
		// The halo's shrink may still be running; it stops before the halo is put back.
		if(twAlone != null) twAlone.Kill();
		Vector3 posOrig = aloneTr.position; 
		posOrig.z = -10;
		aloneTr.position = posOrig;
		aloneTr.localScale = new Vector3(1,1,1);
		aloneGfx.renderer.material.color = Color.white;
		
		Sequence twOut = new Sequence();
		// Exit in two legs: 2 s to a far point at depth 80, then 2 s back to the off-screen start
		// posizioni[0] with rotation reset.
		twOut.Insert(0, HOTween.To(myTransform, 2, "position", new Vector3(posManoZ + 2, -20, 80), false));
		
		endPos = posizioni[0];
		
		twOut.Insert(2, HOTween.To(myTransform, 2, "position", endPos, false));
		twOut.Insert(2, HOTween.To(myTransform, 2, "rotation", Vector3.zero));
		
		twOut.Play();
		
		GameStats.colosso_EntraMano = false;
	
		
		// Below level 14 the colossus straightens after 2 s and OnEndAttack re-enables swaying;
		// from 14 on the chapter ending replaces that.
		if(GameStats.currentLevel < 14)
		{

			TweenParms piegaTwParms = new TweenParms();
			piegaTwParms.OnComplete(OnEndAttack);
			piegaTwParms.Delay(2f);
			
			piegaTwParms.Prop("rotation", new Vector3(0, 0, 0), false);
			HOTween.To(colossoTr, 3, piegaTwParms);
		}
		else
		{
			if(!inTheEnd)
			{
				OnEndChapter();
			}
		}
		
		GameStats.tile_maxY = GameStats.save_tileMaxY;
		
	}

	void OnEndChapter()
	{
		// Sets the once-only guard first; the flags below queue 30 long tiles and block other
		// elements before the death-circle move starts.
		inTheEnd = true;
		
		GameStats.noBonus = true;
		
		GameStats.creaGrTileLungoN = true;
		GameStats.n_TileLunga = 30;

		GameStats.elem_dontInterfere = true;

		mossaCerchioDellaMorte.SetActive(true);
		mossaCerchioDellaMorte.SendMessage("GoMossa");
		OnEndAttack();
	}
	
	void OnEndAttack()
	{
		GameStats.colossoDondola = true;
		mano3D.SetActive(false);
	}

	/// <summary>
	/// Drops the head to 25 units below the camera centre at the colossus's depth in 1 s, then
	/// OnMakeHeroJump waits 0.6 s and goForVideo slows time to 0.2 and raises showHeroWin.
	/// </summary>
	void OnEndBattle()
	{
		Debug.Log("OnEndBattle");
		GameStats.colossoDondola = false;
		
		GameStats.mossa_sidesPress = true;
		GameStats.xFissa = true;
		
		GameStats.sprinter = GameStats.SPRINT_POWER;
		
		Vector3 posPicco = GameStats.centroCamera;
		posPicco.z = colossoTr.position.z;
		posPicco.y = posPicco.y - 25f; 
		
		TweenParms piegaTestaTwParms = new TweenParms();
		piegaTestaTwParms.Prop("localRotation", new Vector3(-42f, -40, 0), true);
		piegaTestaTwParms.Prop("position", posPicco, false);
		piegaTestaTwParms.OnComplete(OnMakeHeroJump);
		HOTween.To(testa3D, 1, piegaTestaTwParms);
		
		hudMan.ShowEndFire();
		
		GameStats.elem_dontInterfere = true;
		
		GameStats.n_TileLunga = 65;
		GameStats.creaGrTileLungoN = true;

		GameStats.lowYtile = true;
	}

	void OnMakeHeroJump()
	{	
		Invoke("goForVideo", 0.6f);
	}

	void goForVideo()
	{
		Time.timeScale = 0.2f;
		GameStats.showHeroWin = true;
	}

	public void StopMeToKill()
	{
		
	}
}
