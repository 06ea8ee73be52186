/*
 * Gives one shared instance through a lazy lookup and, on Android, handles the hardware keys.
 * Instance returns the first instance found, destroys the components of any extras, and creates a
 * persistent container only when none exists. Update quits on Home and, on Escape, routes Back by
 * the loaded scene's name, either forwarding a message to that scene's UI object or quitting from
 * the intro scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;   //to get file names


public class ControllerSingleton : MonoBehaviour {
    private static ControllerSingleton _instance;
    public int personaggio; 
    public int currentScore;  // record locale
    public string inputURL = "eccolo";
    public bool vibrazione = true;
    
    private GameObject tileBase_perMisura;

    public static ControllerSingleton Instance
    {
        get
        {
            // Unity's bool test is also false for a destroyed object, so the lookup runs again
            // after the instance is destroyed.
            if (!_instance)
            {

                ControllerSingleton[] manager = FindObjectsOfType(typeof(ControllerSingleton)) as ControllerSingleton[];
                // With two or more instances the array's first entry is kept; zero or one falls
                // through to the single lookup below.
                if (manager.Length > 1)
                {
                    _instance = manager[0];

                    int i = 0;
                    foreach (ControllerSingleton k in manager)
                    {
                        if (i > 0)
                        {
                            // Destroys only the extra component; its GameObject stays.
                            Destroy(k);
                        }
                        i++;
                    }
                }
                else
                {
                    _instance = FindObjectOfType(typeof(ControllerSingleton)) as ControllerSingleton;
                    if (!_instance)
                    {
                        // Only a container created here is marked DontDestroyOnLoad; an instance
                        // found in the scene is not.
                        GameObject container = new GameObject();
                        container.name = "ControllerSingleton_Container";
                        DontDestroyOnLoad(container);
                        _instance = container.AddComponent(typeof(ControllerSingleton)) as ControllerSingleton;
                    }
                }
            }
            return _instance;
        }
    }


    // Use this for initialization
	void Awake () {
	}

	void Start () {
    }

    /// <summary>
    /// Stores the character index and logs it.
    /// </summary>
    private void setPersonaggio(int n){
        personaggio = n;
        Debug.Log("\t>>>\tpersonaggio "+personaggio );
    }

    // Update is called once per frame
    void Update () {
        // Keys are checked only on Android.
        if (Application.platform == RuntimePlatform.Android)
        {  
            // Sets inputURL to "home" before quitting.
            if (Input.GetKeyUp(KeyCode.Home)){ 
                inputURL = "home";
                Application.Quit();
            }else if (Input.GetKeyUp(KeyCode.Escape))
            {  
               PressedDeviceBack();
            }

        }
	}

    private void PressedDeviceBack(){
        string homeScena="2MenuNGui";
        
         // "-" means the scene handles Back itself or ignores it; of the listed scenes only
         // "1GameIntro" maps to "Quit", so it alone reaches BackScena.
         switch (Application.loadedLevelName)
            {
                case "1GameIntro": 
                    homeScena="Quit";
                    break;
 
                case "6GameOverNGui": 
                    homeScena="-";
                    GameObject UIManager = GameObject.Find("UIGameOver");
	                UIManager.SendMessage("OnHomePress"); 
                    
                    break;
                
                case "5Game_WORLD1": 
                    UIManager = GameObject.Find("UIManager");
	                UIManager.SendMessage("onPanelPauseButton"); 
                    homeScena="-";
                    
        
                    break;

                    case "4LoadingToGame": 
                    homeScena="-";
                    break;

                    case "2MenuNGui": 
                    UIManager = GameObject.Find("UIMenu");
	                UIManager.SendMessage("OnPressDeviceBack"); 
                     homeScena="-";
                    break;


                default:
                    homeScena="-";
                    
                    break;
            }
            
            Debug.Log("homeScena "+homeScena);  

            
            // Any name other than "-" is passed to BackScena as a scene to load or as "Quit".
            if (homeScena!="-"){
                 StartCoroutine(BackScena(homeScena));

                  

            }
    }

    /// <summary>
    /// "Quit" exits at once; any other name waits half a second and then loads that scene.
    /// </summary>
    IEnumerator BackScena(string nome){
        Debug.Log("______________ "+nome);  
        
        if (nome=="Quit"){
            Application.Quit();
        }else{
            yield return new WaitForSeconds(0.5f); 
            Application.LoadLevel(nome);
        }
  
        
    }
    
}
