/*
 * Drives an object that keeps crossing the screen from right to left toward the hero's lane. Start
 * parks it just past GameStats.bordoDestro and records that x as its respawn point. ReStartTween
 * then launches the Lanciami coroutine, which waits, picks a sprite cell and a height, alerts the
 * HUD, and slides the object left each frame until it passes x -5 or GunHitMe clears
 * GameStats.timeToMoveArrow. It then calls ReStartTween again, so the cycle repeats while
 * GameStats.throwArrow holds. ReStartTweenBk and StartNewTween form a second cycle that flies the
 * object with a HOTween position tween, ending in OnTweenEnd, which also returns to ReStartTween.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class FrecciaMove : MonoBehaviour 
{
	
	private PixelPerfect script_pp;
	
	private TrailRenderer myTrailRenderer;
	private Transform myTransform;
	private GameObject myGameObj;
	private AudioSource mySfx;
	public float flyingTime = 1.5f;
	public string alert = "il max sul Range è INT-non lo considera!";
	public int spite_txt_w = 64;  
	public int spite_txt_h = 64;   
	/// <summary>
	/// Base x pixel of the sprite sheet cell; each launch picks this cell or the one 64 pixels to
	/// its right.
	/// </summary>
	public int startPxX = 768; //256 + 64 ( lancia delle frecce o 768 o 256)
	/// <summary>
	/// Sprite x chosen on the last launch; StartNewTween reads it to decide whether to spin.
	/// </summary>
	private int nx;
	/// <summary>
	/// Launch counter for ReStartTweenBk: zero selects the fixed 10 second first wait.
	/// </summary>
	private int conta = 0;
	public bool wantTxtChange = true;
	public bool wantYChange = true; //se false assegnare wantPlayerTarget pari a true
	public bool wantPlayerTarget = false; //se true lanceranno in base alla posizione dell'eroe se wantYChange false
	
	public GameObject gfx;
	public GameObject uiHud;
	private HudManager hudMan;
	
	public GameObject hero;
	
	/// <summary>
	/// Endless spin tween built once by Lanciami and afterwards only restarted or paused, so no new
	/// tween is added each cycle.
	/// </summary>
	private Tweener twRotazione;
	
	public int energy = 3;
	private int startEnergy;
	/// <summary>
	/// Respawn x; it stays 48 unless Start has to push the object right of the border.
	/// </summary>
	private int startX = 48;
	
	
	public virtual void Start () 
	{
		myTransform = transform;
		startEnergy = energy;
		
		// An object placed left of the border is moved 5 units past it, and that x, truncated to
		// int, becomes the respawn x used by every launch.
		if(myTransform.position.x < GameStats.bordoDestro)
		{
			float xPos = GameStats.bordoDestro+5; myTransform.position = new Vector3(xPos,myTransform.position.y, myTransform.position.z);
			startX = (int)xPos;
		}
		
		myGameObj 	= gameObject;
		
		myTrailRenderer = (TrailRenderer)myGameObj.GetComponentInChildren(typeof(TrailRenderer));
		
		script_pp 	= (PixelPerfect)GetComponentInChildren(typeof(PixelPerfect));
		
		mySfx 		= audio;
		
		//uiHud
		hudMan = (HudManager)uiHud.GetComponentInChildren(typeof(HudManager));
		
		
	}
        

		public virtual void  ReStartTween()
	{
		
		// Setting timeToMoveArrow before the coroutine starts keeps the flight loop in Lanciami
		// running until something clears the flag.
		if(GameStats.throwArrow)
		{
			GameStats.timeToMoveArrow = true;
			StartCoroutine( Lanciami() );
		}
		
	}


		public virtual IEnumerator   Lanciami ()
		{
		myTrailRenderer.enabled = false;
		
		// Idle time between flights is 20 to 30 seconds, with the trail hidden so no streak is
		// drawn while the object is repositioned.
		yield return new WaitForSeconds(  20 + Random.value*10 );
			
		
			if(myTransform)
				myTransform = transform;
			
			if(myTransform && hero && GameStats.throwArrow)
			{
			
				// Jumps to y 300 with rotation reset and waits 0.3 seconds before moving to
				// startX, so the move back to the right edge happens out of view.
				myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y,21);
				myTransform.position = new Vector3(myTransform.position.x, 300,myTransform.position.z);
				myTransform.rotation = Quaternion.identity;
				yield return new WaitForSeconds(0.3f);
				myTransform.position = new Vector3(startX, myTransform.position.y,myTransform.position.z ); //startX
				
				//rechange uv
				if(wantTxtChange)
				{
					// Random.Range with ints excludes the max, so this gives 0 or 1: with startPxX
					// 768 the cell x is 768 or 832, and only the second cell gets the spin tween.
					nx = Random.Range(0, 2) *64  + startPxX; 
					script_pp.startSpritePos.x = nx;
					script_pp.startSpritePos.y = 0;
					script_pp.Reset();
					//ruota stellina
					if( nx != startPxX )
					{
						//niente OnComplete su un tween in loop infinito
						if(twRotazione == null)
							twRotazione =  HOTween.To(myTransform, 0.3f, new TweenParms().Prop("rotation", new Vector3(0,0,180) ).Ease(EaseType.Linear).Loops(-1).Id("TweenStellinaRotante")   );
						else 
							twRotazione.Restart(); 
					}
					
					
				}
				
				if(wantYChange)
				{
					// Int range again, so the height is a whole number from 6 to 18.
					int randomY = Random.Range(6,19)	;
					myTransform.position = new Vector3( myTransform.position.x,  randomY ,  myTransform.position.z);
				}
				else if(wantPlayerTarget)
				{
					// Used only when random height is off; the object lines up with the hero's
					// current y.
					float heroY = hero.transform.position.y;
					myTransform.position = new Vector3( myTransform.position.x,  heroY ,  myTransform.position.z);
				}
				
				if(uiHud)
					hudMan.SegnalaFreccia(myTransform.position);
				
				// A further random 0 to 3 second delay after the HUD alert before the trail shows
				// and the flight begins.
				yield return new WaitForSeconds( Random.value*3 );
				myTrailRenderer.enabled = true;
				
				// Speed is the tile speed plus 20 units per second; at tile speed 10 and 60 frames
				// per second the object moves 0.5 units a frame.
				while(GameStats.timeToMoveArrow)
				{
					if(myTransform.position.x < -5)
						GameStats.timeToMoveArrow = false;
					else
						myTransform.position = new Vector3( myTransform.position.x - Time.deltaTime* (GameStats.currentTileSpeed+20),  myTransform.position.y , myTransform.position.z);
				
					yield return null;
				}
				
				if(twRotazione != null)
					twRotazione.Pause(); 
			
				// After the flight the object is pushed to z 200 and back to startX, then
				// ReStartTween queues the next flight.
				myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y, 200);
				myTransform.position = new Vector3(startX, myTransform.position.y,myTransform.position.z ); 
			
				ReStartTween();
			}	
		}
	
		public virtual IEnumerator   ReStartTweenBk () 
	{
		// Kills the spin by its Id before waiting, so a spin from the previous flight does not
		// continue through the wait.
		HOTween.Kill("TweenStellinaRotante");
		myTrailRenderer.enabled = false;
		if(GameStats.throwArrow)
		{
			// First wait is a fixed 10 seconds; later ones draw a float between
			// GameStats.minTimeToArrow and maxTimeToArrow.
			if(conta == 0)
				yield return new WaitForSeconds(10);
			else
				yield return new WaitForSeconds(  Random.Range(GameStats.minTimeToArrow, GameStats.maxTimeToArrow));
			
			conta++;
			
			
			
			if(myTransform && hero && GameStats.throwArrow)
			{
			
			myTransform.position = new Vector3(myTransform.position.x, 300,myTransform.position.z);
			myTransform.rotation = Quaternion.identity;
			yield return new WaitForSeconds(0.3f);
			myTransform.position = new Vector3(startX, myTransform.position.y,myTransform.position.z ); //startX
			
			//rechange uv
			if(wantTxtChange)
			{
				nx = Random.Range(0, 2) *64  + startPxX; 
				script_pp.startSpritePos.x = nx;
				script_pp.startSpritePos.y = 0;
				script_pp.Reset();	
			}
			
			//random sulla Y
			if(wantYChange)
			{
				int randomY = Random.Range(6,19)	;
				myTransform.position = new Vector3( myTransform.position.x,  randomY ,  myTransform.position.z);
			}
			else if(wantPlayerTarget)
			{
				float heroY = hero.transform.position.y;
				myTransform.position = new Vector3( myTransform.position.x,  heroY ,  myTransform.position.z);
			}
			if(uiHud && conta != 0)
				hudMan.SegnalaFreccia(myTransform.position);
			
			StartNewTween();
			}
			
		}
	
	}
	
	
		public virtual void  StartNewTween()
	{
		
		
		
		myTrailRenderer.enabled = true;
		
		// Int range, so the tween starts after 2 or 3 seconds; the sound plays when it actually
		// starts, and the end callback restarts the cycle through ReStartTween.
		int delay = Random.Range(2,4);
		if(myGameObj)
		{
		
				Vector3 posi = myTransform.position;
		
		
				HOTween.To(myTransform, flyingTime, new TweenParms()
				
					.Prop("position", new Vector3(-3,posi.y, posi.z) )
					.Ease(EaseType.Linear)
					.Delay(delay)
					.OnStart(PlaySfx)
					.OnComplete(OnTweenEnd)
					.Id("TweenFreccina") 
					);
				
				
				
				
				// The spin uses the same delay so it begins with the flight, and runs only when
				// the sprite cell x is 256.
				if(nx == 256) //controllo texture
					HOTween.To(myTransform, 0.3f, new TweenParms().Prop("rotation", new Vector3(0,0,180) ).Ease(EaseType.Linear).Delay(delay).Loops(-1).Id("TweenStellinaRotante")  );
		}	
		
	}
	
		public virtual void  OnTweenEnd ()
	{
		
		
		ReStartTween();
	}
	
		public virtual void  GunHitMe () 
	{
		
		energy--;
		
		// Scores 500 once energy reaches zero and stops the flight loop; the energy is full again
		// for the next flight.
		if(energy <= 0)
		{
			ScoreContainer.score += 500;
			GameStats.timeToMoveArrow = false;
			energy = startEnergy;
		}
		
	}
	
	/// <summary>
	/// Kills every HOTween tween whose target is this transform, flight and spin alike.
	/// </summary>
	public virtual void StopMyTween () 
	{
		if(myTransform)
			HOTween.Kill(myTransform);
		
	}
	
		public virtual void  PlaySfx () 
	{
		
		// Called as the OnStart callback of the flight tween.
		mySfx.Play();
			
	}
}
