/*
 * Holds swipe thresholds, last-swipe state and references to the hand, HUD and sound. StartAttack
 * is the only method with a body: it sets GameStats.colosso_Energy to the current level, capped at
 * 12.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour 
{
    public enum SwipeDirection
    {
        None,
        Right,
        Left
    }
    
    // Private Fields.
    
    float startTime;
    Vector2 startPos;
    bool couldBeSwipe;


	public GameObject mano;
	public GestoreManona manoscript;

	public GUIText te;

	public GameObject hud;
	public HudManager hudMan;


	public AudioSource sfxSpadataASegno;
	
	// Public Fields (Serialized in Inspector).
    public float comfortZone = 70;
    public float minSwipeDist = 14;
    public float maxSwipeTime = 0.5f;
	
	// Public Fields.
	public SwipeDirection lastSwipe;
	public float lastSwipeTime;
    
	void Start() 
	{   
	}

	public void StartAttack(){
		// Level 5 gives energy 5, while level 20 gives 12.
		if(GameStats.currentLevel>=12){
			GameStats.colosso_Energy = 12;
		}else{
			GameStats.colosso_Energy = GameStats.currentLevel;
		}
	}
    
}
