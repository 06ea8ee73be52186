/*
 * Handles trigger contacts for this object, with each branch gated by a separate GameStats flag,
 * so more than one can act on the same contact. While the swipe-rune move is on, it counts
 * contacts with swipe areas; while the hand is entering, it drains the colossus energy and tells
 * the hand script to spasm or take the finishing blow; while enemy swipe is on, it spawns
 * explosions and messages enemies and spikes.
 */
using UnityEngine;

public class SwipeRune : MonoBehaviour {

    public int hitRune = 0;
    public GameObject explos;
    Transform myTrans;

    public GameObject mano;
    public GestoreManona manoscript;

    public AudioSource sfxSpadataASegno;

	// Use this for initialization
	void Start () {
        myTrans = transform;
        if (!manoscript)
        {
            // Falls back to the component on mano when none was assigned, so mano must be set in
            // that case.
            manoscript = mano.GetComponent<GestoreManona>();           
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (GameStats.mossa_swipeRuna)
        {
            if(other.tag ==GameTags.AREAURTOSWIPE)
            {
                hitRune++;
            }
        }
        if (GameStats.colosso_EntraMano)
        {
            if (other.CompareTag(GameTags.MANONA))
            {
                GameStats.colosso_Energy--;
                Vector3 posi = myTrans.position;
                posi.z = 10.0f;
                sfxSpadataASegno.Play();
                Instantiate(explos, posi, Quaternion.identity);
                // Energy is decremented first, so from 3 the hits give a spasm at 2 and 1, and the
                // finishing blow at exactly 0.
                if (GameStats.colosso_Energy == 0)
                {
                    manoscript.ColpoASegno();
                }
                else
                {
                    manoscript.PlaySpasmo();
                }
            }      
        }

        if (GameStats.mossa_swipeNemici)
        {
            if (other.CompareTag(GameTags.ENEMYGFX) || other.CompareTag(GameTags.ENEMY))
            {
                // Slows global time to a tenth on an enemy hit.
                Time.timeScale = 0.1f;

                Debug.Log("HIT ENEMY");
                Vector3 pos = myTrans.position;
                pos.z = 10.0f;
                Instantiate(explos, pos, Quaternion.identity);
                // DontRequireReceiver lets objects without this handler be hit without an error.
                other.gameObject.SendMessage("KillebBySwipe", SendMessageOptions.DontRequireReceiver);
            }
            if (other.CompareTag(GameTags.SPIKES))
            {
                Debug.Log("HIT SPIKES");
                Vector3 pos = myTrans.position;
                pos.z = 10.0f;
                Instantiate(explos, pos, Quaternion.identity);
                other.gameObject.SendMessage("HitBySpadone", SendMessageOptions.DontRequireReceiver);
            }
        }

    }
}
