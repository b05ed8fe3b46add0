/*
 * Sends game requests to one web service and reports the replies. Each request method builds a
 * dictionary of fields, and requestData serializes it to JSON with JsonFx. It then POSTs it to the
 * service URL ending in the header name, showing StateManager's global loading while it waits. A
 * successful reply's raw text goes to every OnWWWRequest subscriber, while a failed GetHeart or
 * UseHeart opens a yes/no popup that retries it. The instance must be built with a MonoBehaviour
 * that runs its coroutines, then stored through getinstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WWWHelper {
	public const string HEADER_GETHEART = "GetHeart";
	public const string HEADER_USEHEART = "UseHeart";
	public const string HEADER_PLAYRESULT = "PlayResult";
	public const string HEADER_GETFILELIST = "Version";
	
	public const int RESPONSE_CODE_GETHEART = 1;
	public const int RESPONSE_CODE_USEHEART = 2;
	public const int RESPONSE_CODE_VERSION = 3;

	/// <summary>
	/// Once set, later assignments are ignored, and the constructor throws if an instance is
	/// already stored.
	/// </summary>
	public static WWWHelper getinstance{ 
		get{ return s_ins; } 
		set{ if(s_ins!=null) return ; else s_ins = value ;}}
	/// <summary>
	/// UTC time of the last GetHeart sent; its default of DateTime.MinValue lets the first call
	/// through.
	/// </summary>
	public static DateTime now_time;
	private static WWWHelper s_ins;
	public WWWHelper(MonoBehaviour coroutine){
		if(s_ins!=null) throw new Exception("WWWHelper 는 싱글턴 클래스 입니다. WWWHelper.getInstance 를 통해 사용하세요.");
		_coroutine = coroutine;
	}

	public delegate void WWWDelgate(string responseData);
	/// <summary>
	/// Static, so every subscriber gets every successful reply, whichever request it answers.
	/// </summary>
	public static event WWWDelgate OnWWWRequest;

	private MonoBehaviour _coroutine;
	
	public void getFileList(){
		Dictionary<string, object> req = new Dictionary<string, object> ();
		_coroutine.StartCoroutine (requestData(req , HEADER_GETFILELIST));
	}
	
	public void getHeart(string _id , bool reFresh = false){
		// A null id is not equal to string.Empty and passes this check.
		if (_id == string.Empty) return;
		TimeSpan spent = DateTime.UtcNow - now_time;
		// Skips calls within 28 seconds of the last send unless reFresh is set: sent at 0 s, a
		// call at 20 s is dropped and one at 30 s goes out.
		if(!reFresh && spent.TotalSeconds < 28 ) return;
		now_time = DateTime.UtcNow;
		Dictionary<string, object> req = new Dictionary<string, object> ();
		req.Add("id", _id);
		req.Add("accessToken", string.Empty);
		sendRequestData (req , HEADER_GETHEART);
	}
	
	public void useHeart(string _id, int _count , int _stage){
		if (_id == string.Empty) return;
		Dictionary<string, object> req = new Dictionary<string, object> ();
		req.Add ("id", _id);
		req.Add ("accessToken", string.Empty);
		req.Add ("stage", _stage);
		req.Add ("count", _count);
		sendRequestData (req , HEADER_USEHEART);
	}

	public void playResult(string _id, long _palyTicks, int _stage , int _playTime, int _status,  int _score){
		if (_id == string.Empty) return;
		Dictionary<string, object> req = new Dictionary<string, object> ();
		req.Add ("id", _id);
		req.Add ("accessToken", string.Empty);
		req.Add ("palyTicks", _palyTicks);
		req.Add ("stage", _stage);
		req.Add ("playTime", _playTime);
		req.Add ("status", _status);
		req.Add ("score", _score);
		sendRequestData (req , HEADER_PLAYRESULT);
	}
	
	private void sendRequestData(object obj , string requestHeader){
		_coroutine.StartCoroutine (requestData(obj , requestHeader));
	}

	private IEnumerator requestData(object obj , string requestHeader){
		// Loading is shown here and removed in both the error branch and the success branch.
		StateManager.getinstance.CreateGlobalLoading ();
		string req_data = JsonWriter.Serialize(obj);
		string url = "http://game-api.example/ApiService/service/" + requestHeader;   
		Debug.Log ("API URL :  "  +url + "    || sendRequestData : " + req_data);
		Hashtable header = new Hashtable();
		header.Add("Content-Type", "text/json");
		header.Add("Content-Length", req_data.Length);
		WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(req_data), header);
		yield return www; 
		if (www.error != null) { 
			Debug.LogError(www.error.ToString() + "   |||   "  +  www.url);
			StateManager.getinstance.DestroyGlobalLoading();
			
			// The header is read back from the URL; only GetHeart and UseHeart get a retry popup,
			// and other headers only log.
			string _header = www.url.Substring("http://game-api.example/ApiService/service/".Length);
			Debug.Log("_header :   " + _header);
			switch (_header) {
			case HEADER_GETHEART:
				// Retrying goes through getHeartCallBack, which forces a refresh past the
				// 28-second limit.
				StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1003),getHeartCallBack , PopupType.YesNo, null);
				break;
			case HEADER_USEHEART:
				// The same request again: its count may be 0 (practice) or negative (hearts given).
				StateManager.getinstance.CreateMessagePopup(StateManager.getinstance.getLanguageManger.GetText(1003) ,delegate() { sendRequestData(obj, HEADER_USEHEART); } , PopupType.YesNo, null);
				break;
			}
		}
		else {
			Debug.Log(www.text);
            StateManager.getinstance.DestroyGlobalLoading();
			
			if(OnWWWRequest!= null) OnWWWRequest(www.text);
		}
	}
	
	/// <summary>
	/// Retries resend using GameConf.user_id. useHeartCallBack always sends count 1 with the
	/// selected mode as stage; a failed useHeart is resent as it was instead (requestData).
	/// </summary>
	private void getHeartCallBack()
	{
		getHeart (GameConf.user_id , true);
	}

	private void useHeartCallBack()
	{
		useHeart (GameConf.user_id, 1, (int)GameConf.selectMode);
	}
}
