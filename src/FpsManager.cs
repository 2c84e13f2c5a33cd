/*
 * Persists across scenes, caps the frame rate at 30, keeps running in the background and stops the
 * screen from sleeping.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FpsManager : MonoBehaviour
{
	void Awake(){              
		DontDestroyOnLoad(this);
        Application.targetFrameRate = 30;

    }
	void Start () {
		DontDestroyOnLoad (this);
		Application.targetFrameRate = 30;
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	void Update () {
	
	}
}
