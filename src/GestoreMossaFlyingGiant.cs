/*
 * Drives a timed hit-the-targets attack by a flying enemy. BeginAttack shows a tutorial with a
 * moving finger, then EndHowTo schedules GoAttacco after 3 seconds and EndAttacco after 6.
 * GoAttacco sends flyG to the right border, and AttackNow scatters three skull buttons with their
 * runes, slows time and sends flyG toward the left border. Each skull press lowers conta from 3;
 * reaching 0 ends the attack early, with the enemy knocked away and ResetMe restoring everything.
 * Otherwise the scheduled EndAttacco ends it with conta still above 0.
 */
using UnityEngine;
using Holoville.HOTween;
public class GestoreMossaFlyingGiant : MonoBehaviour
{
    public UISprite runaTutorial;
    public UISprite skullTutorial;
    public UISprite dito;
    
    public UISprite runa1;
    public UISprite runa2;
    public UISprite runa3;
    public UIButton skull1;
    public UIButton skull2;
    public UIButton skull3;
    public UISprite skull1_sp;
    public UISprite skull2_sp;
    public UISprite skull3_sp;
    public UIPanel panelloMossa;
    // NEMICO ALATO
    public Transform flyG;
    public ParticleEmitter esplSotto;
    public AudioSource myAudio;
    private Vector3 startPosFly;
    /// <summary>
    /// Skulls left to hit in the current attack: 3 at rest, and -1 after EndAttacco until ResetMe
    /// or DestroyMe restores it.
    /// </summary>
    private int conta = 3;
    void Start()
    {
        // Replaces whatever was assigned to myAudio with this GameObject's own AudioSource.
        myAudio = this.audio;
        startPosFly = flyG.position;
    }

    void BeginAttack()
    {
        Sequence sequence = new Sequence();
        sequence.Insert(0.0f, HOTween.To(skullTutorial, 0.6f, "alpha", 1f));
        sequence.Insert(0.0f, HOTween.To(runaTutorial, 0.6f, "alpha", 1f));
        sequence.Insert(0.0f, HOTween.To(dito, 0.6f, "alpha", 1f));
        sequence.Play();
        // Relative move of 60 units down, repeated 6 times, which gives about 3.6 seconds of tween
        // time before EndHowTo runs.
        HOTween.To(dito.transform, 0.6f, new TweenParms().
            Prop("localPosition", new Vector3(0, -60, 0), true).Loops(6).
            OnComplete(this.EndHowTo));
    }

    void EndHowTo()
    {
        skullTutorial.alpha = 0;
        runaTutorial.alpha = 0;
        dito.alpha = 0;
        base.Invoke("GoAttacco",3f);
        base.Invoke("EndAttacco", 6f);
    }

    void EndAttacco()
    {
        // Needed because a press on the last skull calls this before the scheduled timeout, which
        // would otherwise run it a second time.
        base.CancelInvoke("EndAttacco");
        skull1.enabled = false;
        skull2.enabled = false;
        skull3.enabled = false;
        HOTween.Kill(flyG);
        // conta is 0 only when all three skulls were hit. The enemy then loses its collider, tilts
        // by -110 degrees on x and falls just past the left border, after which ResetMe runs.
        if (conta == 0)
        {
            myAudio.Play();
            flyG.gameObject.collider.enabled = false;
            flyG.position = new Vector3(flyG.position.x, flyG.position.y, 10);
            HOTween.To(flyG, 0.5f, new TweenParms().
                Prop("localRotation", new Vector3(-110, 0, 0), true)); // SFARFALLA
            HOTween.To(flyG, 1f, new TweenParms().
                Prop("position", new Vector3(GameStats.bordoSin - 10, GameStats.puntoZeroPixel.y - 15, 10), false).
                OnComplete(this.ResetMe));
        }
        else
        {
            // On timeout the enemy only shifts 60 units left from where its tween was stopped.
            HOTween.To(flyG, 0.5f, new TweenParms().
             Prop("position", new Vector3(-60 , 0, 0), true)); // ESCE-ENTRA
        }
        // Normal speed is restored on success and on a miss alike.
        Time.timeScale = 1;
        // -1 keeps checkEnd from matching 0 again until a reset sets 3.
        conta = -1;
        panelloMossa.alpha = 0;
    }

    void ResetMe()
    {
        base.CancelInvoke("GoAttacco");
        base.CancelInvoke("EndAttacco");
        conta = 3;
        HOTween.Kill(flyG);
        // Puts the tutorial finger back at y 110, undoing the relative moves from BeginAttack.
        dito.transform.localPosition = new Vector3(dito.transform.localPosition.x, 110, dito.transform.localPosition.z);
        skull1.enabled = false;
        skull2.enabled = false;
        skull3.enabled = false;
        flyG.position = startPosFly;
        flyG.rotation = Quaternion.identity;
        flyG.gameObject.SetActive(false);
        skull1_sp.alpha = 1f;
        runa1.alpha = 1f;
        skull2_sp.alpha = 1f;
        runa2.alpha = 1f;
        skull3_sp.alpha = 1f;
        runa3.alpha = 1f;
    }

    void GoAttacco()
    {
        esplSotto.emit = true;
        HOTween.To(flyG, 0.2f, new TweenParms().
            Prop("position", new Vector3(GameStats.bordoDestro, flyG.position.y, flyG.position.z), false).
            OnComplete(this.AttackNow));
    }

    void AttackNow()
    {
        // Each skull gets a random x between 40 and 210 on its own row (y 0, 160 and -160), and
        // its rune is moved onto it.
        skull1_sp.transform.localPosition = new Vector3(UnityEngine.Random.Range(40f, 210f), 0f, 0f);
        runa1.transform.localPosition = skull1_sp.transform.localPosition;
        skull2_sp.transform.localPosition = new Vector3(UnityEngine.Random.Range(40f, 210f), 160f, 0f);
        runa2.transform.localPosition = skull2_sp.transform.localPosition;
        skull3_sp.transform.localPosition = new Vector3(UnityEngine.Random.Range(40f, 210f), -160f, 0f);
        runa3.transform.localPosition = skull3_sp.transform.localPosition;
        esplSotto.emit = false;
        skull1.enabled = true;
        skull2.enabled = true;
        skull3.enabled = true;
        flyG.gameObject.collider.enabled = true;
        flyG.gameObject.SetActive(true);
        panelloMossa.alpha = 1f;
        // Slow motion for the hit window; EndAttacco sets it back to 1.
        Time.timeScale = 0.2f;
        HOTween.To(flyG, 2f, new TweenParms().Prop("position",
            new Vector3(GameStats.bordoSin, flyG.position.y, flyG.position.z), false));
    }

    public void OnPressSkull1()
    {
        skull1.enabled = false;
        skull1_sp.alpha = 0f;
        runa1.alpha = 0f;
        conta--;
        checkEnd();
    }

    public void OnPressSkull2()
    {
        skull2.enabled = false;
        skull2_sp.alpha = 0f;
        runa2.alpha = 0f;
        conta--;
        checkEnd();
    }

    public void OnPressSkull3()
    {
        skull3.enabled = false;
        skull3_sp.alpha = 0f;
        runa3.alpha = 0f;
        conta--;
        checkEnd();
    }

    private void checkEnd()
    {
        if (this.conta == 0)
        {
            this.EndAttacco();
        }
    }

    /// <summary>
    /// Cancels the schedule and restores conta like ResetMe, but destroys the enemy instead of
    /// parking it; each reference is tested with Unity's implicit bool because it may already be
    /// destroyed.
    /// </summary>
    private void DestroyMe()
    {
        if (skull1)
        {
            skull1.enabled = false;
        }
        if (skull2)
        {
            skull2.enabled = false;
        }
        if (skull3)
        {
            skull3.enabled = false;
        }
        base.CancelInvoke("GoAttacco");
        base.CancelInvoke("EndAttacco");
        conta = 3;
        if (flyG)
        {
            HOTween.Kill(flyG);
            UnityEngine.Object.Destroy(flyG.gameObject);
        }
    }
}
