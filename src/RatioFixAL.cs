/*
 * Fits every camera not on layer 10 to a centred 16:9 viewport, adding bars at the top and bottom
 * or at the sides. Start launches a coroutine that waits until the end of the frame before
 * measuring the screen and rewriting each camera's rect. ExecuteInEditMode lets it run in the
 * editor too.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class RatioFixAL : MonoBehaviour
{
	void Start ()
	{
        StartCoroutine("Do");
	    
	}
	
	IEnumerator Do ()
	{
        // The screen is measured only after the first frame has finished rendering.
        yield return new WaitForEndOfFrame();
        
		float targetaspect = 16.0f / 9.0f;
        
        // Uses the aspect of the screen the game is shown on.
        float windowaspect = (float)Screen.width / (float)Screen.height;
		
        
		// A 4:3 screen gives 1.333/1.778 = 0.75, so the height is 0.75 with y 0.125. A 2:1 screen
		// gives 1.125, so the width is about 0.889 with x about 0.056.
		float scaleheight = windowaspect / targetaspect;
		
		var camArray = FindObjectsOfType(typeof(Camera)) as Camera[];	
        foreach(var camera in camArray)
        {
		    if (camera.gameObject.layer != 10)
		    {
				if (scaleheight < 1.0f)
				{
					Rect rect = camera.rect;
		 
					rect.width = 1.0f;
					rect.height = scaleheight;
					rect.x = 0;
					rect.y = (1.0f - scaleheight) / 2.0f;
		 
					camera.rect = rect;
			    }
			    else
			    {
 
					float scalewidth = 1.0f / scaleheight;
		 
					Rect rect = camera.rect;
		 
					rect.width = scalewidth;
					rect.height = 1.0f;
					rect.x = (1.0f - scalewidth) / 2.0f;
					rect.y = 0;
		 
					camera.rect = rect;
			    }
		    }

        }        
	}
}
