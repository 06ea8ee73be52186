/*
 * Drives four rune cubes as a group. Start caches each CuboRuna and clears its taken flag.
 * CheckHittenChild runs the distance test only on cubes not yet taken. DeactiveCubes clears the
 * flags and parks all four at GameStats.posLontano.
 */
using UnityEngine;

public class GestoreCubi : MonoBehaviour {
	
	public GameObject c0;
	public GameObject c1;
	public GameObject c2;
	public GameObject c3;
	
	private CuboRuna sp_c0;
	private CuboRuna sp_c1;
	private CuboRuna sp_c2;
	private CuboRuna sp_c3;
	
	// Use this for initialization
	void Start () {
		
		sp_c0 = c0.GetComponent<CuboRuna>();
		sp_c1 = c1.GetComponent<CuboRuna>();
		sp_c2 = c2.GetComponent<CuboRuna>();
		sp_c3 = c3.GetComponent<CuboRuna>();
		
		sp_c0.taken = sp_c1.taken = sp_c2.taken = sp_c3.taken = false;
	}
	
	public void ActiveCubes()
	{
		// This only resets the flags; the cubes keep their current positions.
		sp_c0.taken = sp_c1.taken = sp_c2.taken = sp_c3.taken = false;
	}
	
	/// <summary>
	/// checkMe sets taken on a hit, so this method reports each cube at most once until the flags
	/// are reset.
	/// </summary>
	public void CheckHittenChild()
	{
		if(!sp_c0.taken)
		{
			sp_c0.checkMe();
		}
		if(!sp_c1.taken)
		{
			sp_c1.checkMe();
		}
		if(!sp_c2.taken)
		{
			sp_c2.checkMe();
		}
		if(!sp_c3.taken)
		{
			sp_c3.checkMe();
		}
	}
	
	public void DeactiveCubes()
	{
		sp_c0.taken = sp_c1.taken = sp_c2.taken = sp_c3.taken = false;

		c0.transform.position = GameStats.posLontano;
		c1.transform.position = GameStats.posLontano;
		c2.transform.position = GameStats.posLontano;
		c3.transform.position = GameStats.posLontano;
	}
}
