using UnityEngine;

[System.Serializable]
public class GotToTextureUV: MonoBehaviour 
{
    
	 	public int colCount =  4;
	    public int rowCount =  4;
 
    public int rowNumber = 0; //Zero Indexed
    public int colNumber =  0; //Zero Indexed
    
    public int totalCells =  4;
    public int   fps = 10;
    
    public Vector2 offset;
    
    	public virtual void SetSpriteAnimation ( int colCount , int rowCount , int rowNumber , int colNumber , int totalCells , int fps )
	{
		// The fps argument is used as the frame index, wrapped by totalCells; 6 with 4 cells gives
		// frame 2.
		int index = fps;
	    // Calculate index
	    index %= totalCells;
	            
	    // calculate offset and cell size
	    // v coordinate is the bottom of the image in opengl so we need to invert.
	    Vector2 size =  new Vector2( 1.0f /colCount , 1.0f /rowCount );
	    // With 4 columns, index 5 maps to column 1 of row 1.
	    int uIndex =  index % colCount;
	    int vIndex  = index / colCount;
	    // Rows count from the top, so v is flipped: with 4 rows, row 0 starts at 0.75.
	    offset = new Vector2( (uIndex + colNumber) * size.x, (1.0f - size.y) - (vIndex + rowNumber) * size.y );
	    
	    renderer.material.SetTextureOffset ("_MainTex", offset );
	    renderer.material.SetTextureScale  ("_MainTex", size );
	}
    
	public virtual void Start() 
	{
		SetSpriteAnimation (  colCount , rowCount , rowNumber , colNumber , totalCells , fps );
	}
}
