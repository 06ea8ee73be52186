/*
 * Shows a frames-per-second reading, averaged over real-time windows of at least updateInterval
 * seconds and drawn as a label.
 */
using UnityEngine;
 
public class FpsDalManuale : MonoBehaviour {
 
    float lastInterval;
    int frames = 0;
    float fps;
    public float updateInterval = .5f;
    // Use this for initialization
    void Start() {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
 
    void OnGUI() {
        GUILayout.Label(""+fps.ToString("f2"));
    }

    void Update(){
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval) {
            // For example, 30 frames over 0.5 seconds gives 60; the count then restarts.
            fps = (float)frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
