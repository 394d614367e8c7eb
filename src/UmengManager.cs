using UnityEngine;

/**
 * A script that is responsible for Umeng Daily Usage Analysys.
 */
public class UmengManager : MonoBehaviour {

    /// <summary>
    /// Kept across scene loads so pause, resume and quit keep being reported after scene changes.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool isPause) 
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit() 
    {
        Umeng.Analytics.onKillProcess();
    }
}
