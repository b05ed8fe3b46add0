/*
 * Parses a slash-separated string and acts only on one exact shape: "EVENT/PUSH/HEART/5" adds 5
 * hearts through the state manager's data, tagged with the category "EVENT". Each stage checks one
 * segment, and any other value, a missing segment or a count of zero or less stops the chain.
 */
using UnityEngine;

public class URIManager {
	private StateManager	stateManager;
	private string[]		_uri;
	
	public URIManager(StateManager state) {
		stateManager = state;
		_uri = null;
	}

    public void redirect()
    {
		if(cate == null) { return; }
		switch(cate) {
		case "EVENT":
			pageChk();
			break;
		}
	}
	
	private void pageChk() {
		if(page == null) { return; }
		switch(page) {
		case "PUSH":
			rewardChk();
			break;
		}
	}
	
	private void rewardChk() {
		if(reward == null) { return; }
		switch(reward) {
		case "HEART":
			if(value > 0) {
				stateManager.data.addHeart(cate, value);
			}
			break;
		}
	}
	
	public void uri(string uri) {
		if(uri == null || uri == string.Empty) { return; }
		Debug.Log("URI : "+uri);
		// Clearing first means a stale split is never read if the new one fails.
		clear();
		_uri = uri.Split('/');
		redirect();
	}
	
	public void clear() {
		if(_uri != null) {
			_uri = null;
		}
	}

	// Accessors
	public string cate { get { return (_uri == null || _uri.Length < 1) ? null : _uri[0]; } }
	public string page { get { return (_uri == null || _uri.Length < 2) ? null : _uri[1]; } }
	public string reward { get { return (_uri == null || _uri.Length < 3) ? null : _uri[2]; } }
	public int value {
		get {
			int v = 0;
			if(_uri == null || _uri.Length < 4) { return 0; }
			// A segment that does not parse leaves v at 0, which rewardChk treats as nothing to
			// add.
			int.TryParse(_uri[3], out v);
			return v;
		}
	}
}
