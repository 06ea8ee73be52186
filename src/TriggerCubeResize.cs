/*
 * Stretches this trigger cube to the screen height and centres it vertically, placing it on the
 * left or past the right border according to latoSinitro.
 */
using UnityEngine;

public class TriggerCubeResize : MonoBehaviour {

    Transform myTrans;
    public bool latoSinitro;

	// Use this for initialization
	void Start () {
        myTrans = transform;

        Vector3 scale = myTrans.localScale;
        scale.y = GameStats.screenSize.y;
        myTrans.localScale = scale;

        Vector3 posi = myTrans.position;

        if (latoSinitro)
        {
            // Half the width puts the left face at zero, e.g. width 2 gives x 1, spanning 0 to 2.
            posi.x = myTrans.localScale.x * 0.5f;
        }
        else
        {
            posi.x = GameStats.bordoDestro + myTrans.localScale.x * 0.5f;
        }

        posi.y = GameStats.screenSize.y * 0.5f;
        myTrans.position = posi;
	}	
}
