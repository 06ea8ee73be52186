using UnityEngine;

[System.Serializable]
public class EnemyTutorialUtil : MonoBehaviour {
	
	public virtual void Start ()
	{
		// SE LA TUTORIAL STEP NON E' ANCORA UTILIZZABILE
		if(GameStats.tutorialStep < 9) GameStats.tutorialStep = 4.1f;
	}
}
