/*
 * Caches references to the child, its animation and the T4 collider check. It also sets the
 * `charge` clip to ClampForever, so once played that clip holds its last frame instead of ending.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class EnemyForMultiPress : MonoBehaviour {

	// PRODE
	private Transform myTrans;
	private Element3DColliderCheckT4 myCollCheck;
	
	// UTILI PLAYER
	private GameObject hero;
	private Transform heroTr;

	// FIGLIO
	public GameObject child;
	private Transform childTrans;

	public string aniRun;
	public string attack;
	public string charge;
	
	// COMPONENTI COSI' E' MEGLIO E BASTA CAZZIARE!
	public Animation myAnims;

	public virtual void Start()
	{
		myCollCheck = gameObject.GetComponentInChildren(typeof(Element3DColliderCheckT4)) as Element3DColliderCheckT4;
		myTrans = transform;
		myAnims = child.animation;
		childTrans = child.transform;
		myAnims[charge].wrapMode = WrapMode.ClampForever;
	}

}
