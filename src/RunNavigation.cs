/*
 * Shows running progress as a filled distance bar with a runner sprite moving along it. Start
 * finds four child sprites by name and hides them all; SetStartNavi then shows the bar, its effect
 * and the runner. Setting progress fills the bar and places the runner and both effects at x = 87
 * + progress × 174, so 0 maps to 87, 0.5 to 174 and 1 to 261.
 */
using UnityEngine;

public class RunNavigation : MonoBehaviour {
    //거리표시
    UISprite _runDistance;
    UISprite _runDistanceEffect;
    //캐릭터
    UISprite _characterRun;
    UISprite _characterRunEffect;
    
    float _xPoz;
    float _horizontal;
    
    bool _activeChk;

	// Use this for initialization
	void Start () {        
        _runDistance = transform.FindChild("spr_runDistance").GetComponent<UISprite>();
        _runDistanceEffect = transform.FindChild("spr_runDistanceEffect").GetComponent<UISprite>();
        _characterRun = transform.FindChild("spr_characterRun").GetComponent<UISprite>();
        _characterRunEffect = transform.FindChild("spr_characterRunEffect").GetComponent<UISprite>();
        
        
        _runDistance.enabled = false;
        _runDistanceEffect.enabled = false;
        _characterRun.enabled = false;
        _characterRunEffect.enabled = false;
        
        _horizontal = 174.0f;
        _xPoz = 87.0f;
       
        _activeChk = true;
        
	}
    
    public void SetStartNavi()
    {
        _runDistance.enabled = true;
        _runDistanceEffect.enabled = true;
        _characterRun.enabled = true;
        // The runner effect stays hidden, though the progress setter still moves it along with the
        // runner.
        _characterRunEffect.enabled = false;
    }
    
    public float progress
    {
        get
        {
            return _runDistance.fillAmount;
        }
        set
        {
            // Only Start sets the flag to true, and Start runs once, so after the first disable
            // every later progress value is ignored.
            if(_activeChk == false)
                return;
                
            _runDistance.fillAmount = value;
            _characterRun.transform.localPosition = new Vector3(_xPoz + (value * _horizontal),_characterRun.transform.localPosition.y,0);	
            _characterRunEffect.transform.localPosition = _characterRun.transform.localPosition;	       
            _runDistanceEffect.transform.localPosition = _characterRun.transform.localPosition;
        } 
    }
    
    private void OnDisable()
    {
        _activeChk = false;
    }
}
