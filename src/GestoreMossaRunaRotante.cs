using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

 
    public class GestoreMossaRunaRotante : MonoBehaviour
    {
        public UIPanel panelMossa;
        public UISprite cerchio;
        public UISprite runaRotante;
        public UISprite gemma1;
        public UISprite gemma2;
        public UISprite gemma3;
        bool broken1;
        bool broken2;
        bool broken3;
        public float raggio = 218.0f;
        public float speed = 10.0f;
        public float angolo = 0.0f;
        Quaternion runaRotaz = Quaternion.identity;
        public Vector3 posiz = Vector3.zero;
        public bool testSposta;
        private bool entrato;
        bool bloccaTap = true;
        public float tempoScontro = 3.5f;
        private int conta;
        public GameObject gestoreLvls;
        public GameObject manona;
        public GameObject gestoreMosse;
        public UIPanel howToPanel;
        public UISprite howTo1;
        public UISprite howTo2;
        public UISprite howTo3;

        void Start()
        {   
            SetPosRange();

            cerchio.alpha = runaRotante.alpha = gemma3.alpha = gemma2.alpha = gemma1.alpha = 0.0f;

            gestoreLvls = GameObject.Find("GestoreLivelli");
            manona = GameObject.Find("ColossoManona");
            gestoreMosse = GameObject.Find("MosseElementi");
            showHowTo();
        }

        void GoMossa()
        {
            GameStats.lowYtile = true;
            Debug.Log("GoMossa "+conta);
            if (conta < 4)
            {
                this.cerchio.alpha = this.runaRotante.alpha = this.gemma3.alpha = this.gemma2.alpha = this.gemma1.alpha = 0.0f;
                panelMossa.alpha = 1.0f;
                panelMossa.gameObject.SetActive(true);
                Sequence seqEntra = new Sequence(new SequenceParms().OnComplete(this.OnEndEntra));
                float delay = 2.5f;
                if (conta == 0)
                {
                    delay = 6.0f; // dai al player il tempo di leggere prima di passare all'azione
                    this.showHowTo();
                }
                seqEntra.Insert(delay, HOTween.From(this.cerchio.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(0.6f, 0.6f, 0.6f))));
                seqEntra.Insert(delay, HOTween.To(this.cerchio, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
                seqEntra.Insert(delay + 0.2f, HOTween.To(this.runaRotante, 0.6f, new TweenParms().Prop("alpha", 1.0f)));
                seqEntra.Insert(delay + 0.6f, HOTween.To(this.gemma1, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
                seqEntra.Insert(delay + 0.7f, HOTween.To(this.gemma2, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
                seqEntra.Insert(delay + 0.8f, HOTween.To(this.gemma3, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
                seqEntra.Play();
            }            
        }

        void showHowTo()
        {
            howToPanel.gameObject.SetActive(true);
            Sequence seqHowto = new Sequence(new SequenceParms().Loops(3));
            seqHowto.Insert(0, HOTween.To(howTo1, 0.6f, new TweenParms().Prop("alpha", 1.0f)));
            seqHowto.Insert(0.6f, HOTween.To(howTo1, 0.4f, new TweenParms().Prop("alpha", 0.0f)));
            seqHowto.Insert(0.6f, HOTween.To(howTo2, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
            seqHowto.Insert(1.0f, HOTween.To(howTo2, 0.3f, new TweenParms().Prop("color", Color.red)));
            seqHowto.Insert(1.3f, HOTween.To(howTo2, 0.8f, new TweenParms().Prop("color", Color.white)));
            seqHowto.Insert(2.1f, HOTween.To(howTo2, 0.4f, new TweenParms().Prop("alpha", 0.0f)));
            seqHowto.Insert(2.1f, HOTween.To(howTo3, 0.4f, new TweenParms().Prop("alpha", 1.0f)));
            seqHowto.Insert(2.6f, HOTween.To(howTo3, 0.2f, new TweenParms().Prop("alpha", 0.0f)));
            seqHowto.timeScale = 1.5f;
            seqHowto.Play();
        }

        void OnEndEntra()
        {
            bloccaTap = false;
            entrato = true;
            HOTween.To(runaRotante, tempoScontro, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).OnComplete(this.OnEndTempomassimo));
        }

        void OnEndTempomassimo()
        {
            bloccaTap = true;
            HOTween.To(panelMossa, 0.3f, new TweenParms().Prop("alpha", 0).OnComplete(this.disableMe));
            manona.SendMessage("SchiacciaConManonaFront");
        }

        void SetPosRange()
        {
            float currRange = Random.Range(0.05f, 0.4f);
            SetPosFromAngle(gemma1, currRange);
            currRange = Random.Range(currRange + 0.15f, currRange + 0.4f);
            SetPosFromAngle(gemma2, currRange);
            currRange = Random.Range(currRange + 0.15f, 1);  // sembra più bilanciata secondo me
            SetPosFromAngle(gemma3, currRange);
        }

        void Update()
        {
            if (GameStats.heroIsDead)
            {
                return;
            }

            if (testSposta)
            {
                SetPosRange();
                testSposta = false;
            }

            if (runaRotante)
            {
                posiz.x = raggio * Mathf.Sin(angolo);
                posiz.y = raggio * Mathf.Cos(angolo);

                angolo += speed * Time.deltaTime;


                runaRotante.transform.localPosition = posiz;
                runaRotaz.eulerAngles = new Vector3(0.0f, 0.0f, -angolo * 180.0f / Mathf.PI);
                runaRotante.transform.localRotation = runaRotaz;


                // controllo se abbiamo indovinato le posizioni            
                if (entrato && !bloccaTap)
                {
                    int i = 0;
                    bool hitted = false;
#if UNITY_EDITOR 
                    if (Input.GetMouseButtonDown(0))
                    {
                        hitted = true;
                    }
#endif
                    while (i < Input.touchCount && hitted == false)
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {
                            hitted = true;
                        }
                        else if (Input.GetTouch(i).phase == TouchPhase.Canceled)
                        {
                            hitted = true;
                        }
                        i++;
                    }


                    if (hitted)
                    {

                        Vector3 pos = runaRotante.transform.localPosition;
                        Vector3 posGemma = gemma1.transform.localPosition;
                        
                        if (!broken1)
                        {
                            posGemma = gemma1.transform.localPosition;
                            broken1 = checkPos(pos, posGemma, gemma1);
                        }

                        if (!broken2)
                        {
                            posGemma = gemma2.transform.localPosition;
                            broken2 = checkPos(pos, posGemma, gemma2);
                        }

                        if (!broken3)
                        {
                            posGemma = gemma3.transform.localPosition;
                            broken3 = checkPos(pos, posGemma, gemma3);
                        }

                    }
                }
                if (conta == 3)
                {
                    battleEnded();
                }                
            }
        }

        void HideMe()
        {
            disableMe();
        }

        void battleEnded()
        {
            conta = 4;
            manona.SendMessage("OnEndBattle");
            HOTween.To(panelMossa, 0.3f, new TweenParms().Prop("alpha", 0).OnComplete(this.disableMe));
        }

        void disableMe()
        {
            panelMossa.alpha = 0.0f;
            panelMossa.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }

        bool checkPos(Vector3 v1, Vector3 v2, UISprite gemmaGen)
        {
            bool returnVal = false;
            float soglia = 0.08f;

            Vector3 vTemp = v1 - v2;
            if (vTemp.sqrMagnitude <= (v1*soglia).sqrMagnitude)
            {
                HOTween.Kill(runaRotante);
                HOTween.Kill(panelMossa);
                
                GameStats.n_TileLunga = 15;
                GameStats.creaGrTileLungoN = false;

                
                
                gestoreLvls.SendMessage("LanciaMosseFinali");
                returnVal = true;
                bloccaTap = true;

                gemmaGen.spriteName = "anello_mossa_finale_gemmaRotta";
                gemmaGen.audio.Play();
                conta++;

                Sequence seqHit = new Sequence(new SequenceParms().OnComplete(this.OnEndSeqHit));
                seqHit.Insert(0, HOTween.From(this.cerchio, 0.65f, new TweenParms().Prop("color", Color.red)));
                seqHit.Insert(0, HOTween.From(gemmaGen, 0.65f, new TweenParms().Prop("color", Color.red)));
                seqHit.Insert(0, HOTween.From(gemmaGen.transform, 0.65f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f))));
                seqHit.Insert(0.65f, HOTween.To(panelMossa, 0.65f, new TweenParms().Prop("alpha", 0)));
                seqHit.Play();
            }

            return returnVal;
        }

        void OnEndSeqHit()
        {
            this.speed += 1;
            bloccaTap = true;
            entrato = false; 
            this.gameObject.SetActive(false);
        }        

        float SetGemmaPos(UISprite gemmaGen)
        {            
            // genero la rotazione relativa
            float currRange = 0.0f;
            currRange = Mathf.PI * Random.value * 2.0f;
            // ricavo la posizione dalla rotazione
            Vector3 myPos = Vector3.zero;
            myPos.x = raggio*Mathf.Sin(currRange);
            myPos.y = raggio*Mathf.Cos(currRange);
            // setto la posizione locale gemma
            gemmaGen.transform.localPosition = myPos;
            //setto la rotazione
            Quaternion myRot = Quaternion.identity;
            myRot.eulerAngles = new Vector3(0, 0, currRange * 180.0f / Mathf.PI);
            gemmaGen.transform.localRotation = myRot;
            return currRange;
        }

        void SetPosFromAngle(UISprite gemmaGen,float currRange)
        {
            currRange = currRange * Mathf.PI * 2.0f;            
            // ricavo la posizione dalla rotazione
            Vector3 myPos = Vector3.zero;
            myPos.x = raggio * Mathf.Sin(currRange);
            myPos.y = raggio * Mathf.Cos(currRange);
            // setto la posizione locale gemma
            gemmaGen.transform.localPosition = myPos;
            //setto la rotazione
            Quaternion myRot = Quaternion.identity;
            myRot.eulerAngles = new Vector3(0, 0, currRange * 180.0f / Mathf.PI);
            gemmaGen.transform.localRotation = myRot;
        }
    }
