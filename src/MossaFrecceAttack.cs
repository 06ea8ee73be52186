/*
 * On enable, slows the game to 0.2 and sends each child toward the hero over about 1 ± 0.3
 * seconds. Each child lands at a random x offset; the integer Random.Range(-3, 3) gives -3 to 2.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class MossaFrecceAttack : MonoBehaviour {
	public Transform segnaDito;
	private GameObject myGobj;
	private Transform myTrans;
	public float speed;
	public Transform heroTr;

	void OnEnable () {
		this.myTrans = this.transform;
		this.myGobj = this.gameObject;
		this.heroTr = GameStats.hero.transform;
		if (!this.heroTr)
			this.heroTr = GameObject.Find("Hero").transform;
		float angle = 0;
		float deltaY = 0;
		float deltaX = 0;
		Time.timeScale = 0.2f;
		Debug.Log("AWAKEEEE");
		foreach (Transform elem in this.myTrans) {
			deltaX = elem.position.x - this.heroTr.position.x;
			if (elem.position.y > this.heroTr.position.y)
				angle = Mathf.Sqrt(deltaY*deltaY + deltaX*deltaX);
			else
				angle = -Mathf.Sqrt(deltaY*deltaY + deltaX*deltaX);
			// The angle ends up as the horizontal distance to the hero, since deltaY stays 0. It
			// is then added twice: once through eulerAngles and once through Rotate.
			angle = Mathf.Sqrt(deltaY*deltaY + deltaX*deltaX);
			Vector3 rotation = elem.eulerAngles;
			rotation.z = elem.eulerAngles.z + angle;
			elem.eulerAngles = rotation;
			elem.Rotate(0 , 0, angle);
			HOTween.To( elem, 1 +Random.Range(-0.3f, 0.3f),
			       "position", new Vector3(this.heroTr.position.x + Random.Range(-3, 3), 
		                          this.heroTr.position.y, 
		                          this.heroTr.position.z)
				);
		}
	}
}
