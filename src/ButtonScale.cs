/*
 * Adds a ping-pong scale tween to this object and, on NGUI hover messages, runs one of two
 * coroutines that reshape it while it plays. Hover-in pulses between 1 and a lower end that slides
 * down to 0.8, then holds 0.8. Hover-out pulses between 1 and an upper end that slides from 1.2
 * down to 1, then rests at 1. Each message stops the running coroutine first, so only one
 * coroutine drives the shared tween.
 */
using UnityEngine;
using System.Collections;

public class ButtonScale : MonoBehaviour
{
    /// <summary>
    /// Real-time rate per second at which the moving end of the tween closes its gap; 0.2 / 0.25
    /// takes about 0.8 s.
    /// </summary>
    const float _scaleValue = 0.25f;

    TweenScale _tweenScale;

	// Use this for initialization
	void Start ()
	{
	    _tweenScale = gameObject.AddComponent<TweenScale>();
        _tweenScale.enabled = false;
        _tweenScale.style = UITweener.Style.PingPong;
        _tweenScale.duration = 0.1f;
	}

   
    void OnHover(bool isHover)
    {
        // Stopping first leaves the tween mid-pulse, which is why both coroutines snap the scale
        // back to 1 before reconfiguring it.
        StopAllCoroutines();

        if (isHover)
        {
            StartCoroutine(HoverTrue());
        }
        else
        {
            StartCoroutine(HoverFalse());
        }

    }

    IEnumerator HoverFalse()
    {
        gameObject.transform.localScale = Vector3.one;

        yield return null;

        float fromValue = 1f;
        float toValue = 1.2f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue > fromValue)
        {
            // The pulse keeps running between 1 and this shrinking end, so the bounce narrows
            // until the loop exits once it passes 1.
            toValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.to = Vector3.one * toValue;
            yield return null;
        }


        // With both ends equal, whatever factor the tween is at yields exactly this scale on the
        // frame before it is disabled.
        _tweenScale.from = Vector3.one * 1f;
        _tweenScale.to = Vector3.one * 1f;

        yield return null;

        _tweenScale.enabled = false;
    }

    IEnumerator HoverTrue()
    {
        gameObject.transform.localScale = Vector3.one;

        yield return null;

        float fromValue = 1f;
        float toValue = 0.8f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue < fromValue)
        {
            fromValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.from = Vector3.one * fromValue;
            yield return null;
        }


        _tweenScale.from = Vector3.one * 0.8f;
        _tweenScale.to = Vector3.one * 0.8f;
        yield return null;
       
        
        _tweenScale.enabled = false;
    }
}
