/*
 * Maps one sprite cell of a texture atlas onto the object's material by turning pixel measures
 * into UV tiling and offset. It also scales the object in X and Z to the sprite's pixel size times
 * GameStats.misuraTextures and SIZEMultiplicator. Start does this with the first texture and can
 * also tint, set the texture and reparent under Father. Reset repeats the setup for
 * currentTexture. Both skip all of this when arrText is empty.
 */
using UnityEngine;

public class PixelPerfect_C : MonoBehaviour {
	public bool WantColor;
	public Color Colore;
	public bool WantTexture;
	public Texture2D[] arrText;
	public bool WantBeChildren;
	public GameObject Father;
	public Vector2 textureSize;
	public Vector2 SpriteSize;
	public Vector2 scarto;
	public Vector2 startSpritePos; 
 	Vector2 offset;
	Vector2 tiling;
	float pixel;
	public int currentTexture;
	double misura;
	public float SIZEMultiplicator = 1f;
	public GameObject myGameObj;
	// Use this for initialization
	void Start () {
			
			if(arrText.Length > 0){
				Texture2D texture = arrText[0];
			
				myGameObj = gameObject;

				// pixel comes from textureSize.x alone, so the same per-pixel step is used on both
				// axes.
				pixel = 1f / textureSize.x;//  32 / 1024 = 0,03125
				
				// For a 1024-pixel atlas, a 32-pixel sprite and a scarto of 0, tiling is 32/1024 =
				// 0.03125, so the material shows one cell.
				tiling.x = pixel * SpriteSize.x + (pixel * scarto.x);
				tiling.y = pixel * SpriteSize.y + (pixel * scarto.y);
				
				offset.x = pixel * startSpritePos.x;
				offset.y = pixel * startSpritePos.y;

				renderer.material.SetTextureScale ("_MainTex", new Vector2 (tiling.x, tiling.y));
				renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offset.x, offset.y)); 

				misura = GameStats.misuraTextures;
				// Y scale stays 1. X is SpriteSize.x × misura × SIZEMultiplicator: 32 × 0.1 × 1
				// gives 3.2.
				gameObject.transform.localScale = new Vector3 ((float)(SpriteSize.x * misura * SIZEMultiplicator), 1, (float)(SpriteSize.y * misura * SIZEMultiplicator));

				if(WantColor){
					renderer.material.color = Colore;
				}
				if(WantTexture){
					renderer.material.SetTexture ("_MainTex",texture);
				}
				// Father must be assigned whenever WantBeChildren is true, because its transform
				// is read here.
				if(WantBeChildren){
					transform.parent = Father.transform;
				}
			}
	}

	/// <summary>
	/// Reapplies Start's setup for currentTexture, but never reparents. Like Start, it sets nothing
	/// up while the texture array is empty.
	/// </summary>
	public void Reset(){
			
			if(arrText.Length == 0) return;
			// Only indices past the end are clamped, to the last texture. A value of 5 with three
			// textures becomes 2.
			if(currentTexture >= arrText.Length){
				currentTexture = arrText.Length - 1;
			}	

			Texture2D texture = arrText[currentTexture];
			pixel = 1f / textureSize.x;//  32 / 1024 = 0,03125
		
			tiling.x = pixel * SpriteSize.x + (pixel * scarto.x);
			tiling.y = pixel * SpriteSize.y + (pixel * scarto.y);
		
			offset.x = pixel * startSpritePos.x;
			offset.y = pixel * startSpritePos.y;
		
			renderer.material.SetTextureScale ("_MainTex", new Vector2 (tiling.x, tiling.y));
			renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offset.x, offset.y)); 
		
			misura = GameStats.misuraTextures;
			// myGameObj is set in Start when arrText is non-empty, unless it was assigned in the
			// Inspector. Reset relies on it being set.
			myGameObj.transform.localScale = new Vector3 ((float)(SpriteSize.x * misura * SIZEMultiplicator), 1, (float)(SpriteSize.y * misura * SIZEMultiplicator));
		
			if(WantColor){
				renderer.material.color = Colore;
			}
			if(WantTexture){
				renderer.material.SetTexture ("_MainTex",texture);
			}
	}
	
}
