/*
 * Runs a pairing minigame: six sprites form three pairs, and the player must hold both sprites of
 * a pair at once to clear it. Clearing all three pairs ends the battle. GoMossa places each pair's
 * first sprite on the positive-x half with CreaCerchioSwipeSin and its partner on the negative-x
 * half with CreaCerchioSwipe, then fades the panel in. The press and release handlers keep one
 * counter per pair, and CheckSituation reads all three after every press.
 */
using UnityEngine;
using Holoville.HOTween;

public class GestoreMossaCoppiaClick : MonoBehaviour
{
    public UIPanel panelElementi;
    public UISprite coppia1_a;
    public UISprite coppia2_a;
    public UISprite coppia1_b;
    public UISprite coppia2_b;
    public UISprite coppia1_c;
    public UISprite coppia2_c;
    /// <summary>
    /// Per-pair hold counters: a press adds one and a release takes one away, so 2 means both
    /// sprites of the pair are held together, and -1 marks a pair already cleared.
    /// </summary>
    public int contaC1 = 0;
    public int contaC2 = 0;
    public int contaC3 = 0;
    public UIAnchor anchorRifTR;
    public GameObject manona;
    public GameObject manonaFront;

    /// <summary>
    /// Anchor's local x and y, used as the half-width and half-height of the placement area; the
    /// 1.0 defaults hold only until Start reads the anchor.
    /// </summary>
    private float wAnc = 1.0f;
    private float hAnc = 1.0f;
    private void Start()
    {
        wAnc = anchorRifTR.transform.localPosition.x;
        hAnc = anchorRifTR.transform.localPosition.y;
    }

    void GoMossa()
    {
        Debug.Log("GoMossa");
        // Read again so placement follows the anchor's position at the time of each call, not only
        // at Start.
        wAnc = anchorRifTR.transform.localPosition.x;
        hAnc = anchorRifTR.transform.localPosition.y;
        int[] arrayPosiz = new int[3]; //1,2,3
        int[] arrayPosiz2 = new int[3]; //1,2,3
        int c = -1;
        while (++c < arrayPosiz.Length)
        {
            arrayPosiz[c] = c + 1;
            arrayPosiz2[c] = c + 1;
        }
        // The integer Random.Range excludes its upper bound, so index i is always swapped with a
        // lower index; from [1,2,3] only [2,3,1] or [3,1,2] can come out.
        for (int i = arrayPosiz.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i);
            int tmp = arrayPosiz[i];
            arrayPosiz[i] = arrayPosiz[r];
            arrayPosiz[r] = tmp;
        }
        // SHUFFLING 2
        for (int i = arrayPosiz2.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i);
            int tmp = arrayPosiz2[i];
            arrayPosiz2[i] = arrayPosiz2[r];
            arrayPosiz2[r] = tmp;
        }
        //SINISTRA
        CreaCerchioSwipeSin(coppia1_a, arrayPosiz[0]);
        CreaCerchioSwipe(coppia2_a, arrayPosiz2[0]);
        CreaCerchioSwipeSin(coppia1_b, arrayPosiz[1]);
        CreaCerchioSwipe(coppia2_b, arrayPosiz2[1]);
        CreaCerchioSwipeSin(coppia1_c, arrayPosiz[2]);
        CreaCerchioSwipe(coppia2_c, arrayPosiz2[2]);
       
        panelElementi.enabled = true;
        panelElementi.gameObject.SetActive(true);
        HOTween.To(panelElementi, 0.3f, "alpha", 1.0f);
        HOTween.To(manonaFront.transform, 7f, "position", new Vector3(12, 0, 12));
    }
    public void onPressC1()
    {
        contaC1++;
        // Reaching 2 clears pair 1: colliders are switched off, both sprites are hidden and
        // destroyed, and the counter is parked at -1 for the win test.
        if (contaC1 == 2)
        {           
            coppia1_a.collider.enabled = false;
            coppia1_a.alpha = 0;
            coppia2_a.collider.enabled = false;
            coppia2_a.alpha = 0;
            contaC1 = -1;            
            Destroy(coppia1_a.gameObject);
            Destroy(coppia2_a.gameObject);
        }
        CheckSituation();
    }

    public void onReleaseC1()
    {
        contaC1--;
    }
   
    public void onPressC2()
    {
        contaC2++;
        if (contaC2 == 2)
        {            
            coppia1_b.collider.enabled = false;
            coppia1_b.alpha = 0;
            coppia2_b.collider.enabled = false;
            coppia2_b.alpha = 0;
            contaC2 = -1;
            coppia1_b.enabled = false;
            coppia2_b.enabled = false;
            Destroy(coppia1_b.gameObject);
            Destroy(coppia2_b.gameObject);
        }
        CheckSituation();
    }
    public void onReleaseC2()
    {
        contaC2--;
    }
    public void onPressC3()
    {
        contaC3++;
       if (contaC3 == 2)
        {           
            coppia1_c.collider.enabled = false;
            coppia1_c.alpha = 0;
            coppia2_c.collider.enabled = false;
            coppia2_c.alpha = 0;
            contaC3 = -1;
            coppia1_c.enabled = false;
            coppia2_c.enabled = false;
            Destroy(coppia1_c.gameObject);
            Destroy(coppia2_c.gameObject);
        }
       CheckSituation();
    }
    public void onReleaseC3()
    {
        contaC3--;
    }

    private void CheckSituation()
    {
        // One sprite held in each of two different pairs is only logged as a mismatch. All three
        // counters at -1 means every pair is cleared. That hides the panel and stops the 7-second
        // move of manonaFront. It then sends manonaFront to (0,-90,12) over 2 seconds and sends
        // OnEndBattle to manona.
        if ((contaC1 == 1 && contaC2 == 1) ||
            (contaC1 == 1 && contaC3 == 1) ||
            (contaC2 == 1 && contaC3 == 1))
        {
            Debug.Log("____NO");
        }
        else if (contaC1 == -1 && contaC2 == -1 && contaC3 == -1)
        {
            panelElementi.enabled = false;
            panelElementi.gameObject.SetActive(false);
            HOTween.Kill(manonaFront.transform);
            HOTween.To(manonaFront.transform, 2f, "position", new Vector3(0, -90, 12));
            Debug.LogWarning("__VINTO..");
            manona.SendMessage("OnEndBattle");
        }
        else
        {
            Debug.Log("____errore" + contaC1 + " " + contaC2 + " " + contaC3);
        }
        Debug.Log(""+contaC1+" "+contaC2+" "+contaC3);
    }
    /// <summary>
    /// x is random between -wAnc+160 and -180, and slot 1, 2 or 3 gives y near 0, hAnc-160 or
    /// -hAnc+160, with up to 10 units of jitter. For example, with wAnc 600 and hAnc 400, slot 2
    /// lands at x in [-440,-180] and y in [230,250]. Any other slot leaves the target at (0,0).
    /// </summary>
    private void CreaCerchioSwipe(UISprite sp, int new_posiz)
    {
        float padding = 160;
        Vector2 target = new Vector2(0, 0);
        float temp = 0;
        // TOP RIGHT
        temp = UnityEngine.Random.Range(-wAnc + padding, -padding - 20);
        Vector2 tTtarget = new Vector2(temp, hAnc - padding + UnityEngine.Random.Range(-10f, 10f));

        // TOP LEFT
        temp = UnityEngine.Random.Range(-wAnc + padding, -padding - 20);
        Vector2 tStarget = new Vector2(temp, 0 + UnityEngine.Random.Range(-10f, 10f));

        // TOP MIDDLE
        temp = UnityEngine.Random.Range(-wAnc + padding, -padding - 20);
        Vector2 tMtarget = new Vector2(temp, -hAnc + padding + UnityEngine.Random.Range(-10f, 10f));
        switch (new_posiz)
        {
            case 1:
                target = tStarget;
                break;
            case 2:
                target = tTtarget;
                break;
            case 3:
                target = tMtarget;
                break;
            default:
                break;
        }
        // x and y are the new local place; the local z is kept as it was.
        sp.transform.localPosition = new Vector3(target.x, target.y, sp.transform.localPosition.z);
    }

    /// <summary>
    /// Mirror of CreaCerchioSwipe for the positive-x half. x is random between 180 and wAnc-160.
    /// Slot 1 gives y near -hAnc+160 and slot 2 gives y near 0. Slot 3 uses a fixed x of wAnc-160
    /// with y near hAnc-160.
    /// </summary>
    private void CreaCerchioSwipeSin(UISprite sp, int new_posiz)
    {
        float padding = 160;
        Vector2 target = new Vector2(0, 0);
        float temp = 0;
        // TOP RIGHT
        temp = UnityEngine.Random.Range(padding +20, wAnc - padding);
        Vector2 tTtarget = new Vector2(temp, UnityEngine.Random.Range(-10f, 10f));

        // TOP LEFT
        temp = UnityEngine.Random.Range(padding + 20, wAnc - padding);
        Vector2 tStarget = new Vector2(temp, -hAnc + padding + UnityEngine.Random.Range(-10f, 10f));

        // TOP MIDDLE
        temp = UnityEngine.Random.Range(padding +20, wAnc - padding);
        Vector2 tMtarget = new Vector2(wAnc - padding, hAnc - padding + UnityEngine.Random.Range(-10f, 10f));
        switch (new_posiz)
        {
            case 1:
                target = tStarget;
                break;
            case 2:
                target = tTtarget;
                break;
            case 3:
                target = tMtarget;
                break;
            default:
                break;
        }
        // Unity's implicit bool is false for a destroyed sprite, so a sprite already destroyed is
        // not moved.
        if (sp)
        {
            sp.transform.localPosition = new Vector3(target.x, target.y, sp.transform.localPosition.z);
        }
    }
}
