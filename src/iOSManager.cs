/*
 * A MonoBehaviour created on first use of getInstance on a new GameObject named iOSManager;
 * GetPushRes passes any non-empty string on to StateManager.getinstance.onReceiveiOS.
 */
using UnityEngine;

public class iOSManager : MonoBehaviour {
	static iOSManager _instance;
	
	public void checkPush(){
		GetiOSPush ();
	}
	
	public static iOSManager getInstance {
		get {
			if (_instance == null) {
				_instance = new GameObject("iOSManager").AddComponent<iOSManager> ();
			}
			
			return _instance;
		}
	}
	
	public void CallSocialShareAdvanced(string defaultTxt, string subject, string url, string img)
	{
	}

	public void GetPushRes(string str){
		if (str != string.Empty) {
            StateManager.getinstance.onReceiveiOS(str);
		}
	}
	
	public void GetiOSPush(){
    }
}
