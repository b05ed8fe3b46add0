/*
 * Survives scene loads; with usePlatformLogin false, Start loads the scene at build index 1 at
 * once.
 */
using UnityEngine;

public class PlatformCallbacks : MonoBehaviour
{
	public bool usePlatformLogin = false;

	// Use this for initialization
	void Start ()
    {
		DontDestroyOnLoad(gameObject);

		if(usePlatformLogin){
		}
		else{
            Application.LoadLevel(1);
		}
	}
	
	void OnApplicationQuit() 
    {
	}
	
	void OnApplicationPause(bool PauseStatus)
	{
	}
}
