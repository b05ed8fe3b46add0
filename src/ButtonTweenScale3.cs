/*
 * Adds a ping-pong scale tween to this object that grows rather than shrinks it. Hover-in,
 * press-down and drag-over run PressTrue, whose lower end rises from 1 until the object holds at
 * 1.1. Hover-out and drag-out run PressFalse, which pulses between 1 and an upper end falling from
 * 1.1 until it rests at 1. Release is ignored, and each handler that starts a coroutine stops the
 * running one first.
 */
using UnityEngine;
using System.Collections;

public class ButtonTweenScale3 : MonoBehaviour
{
    /// <summary>
    /// Real-time rate per second; the 0.1 gap between 1 and 1.1 closes in about 0.4 s.
    /// </summary>
    const float _scaleValue = 0.25f;

    TweenScale _tweenScale;

    

    // Use this for initialization
    void Start()
    {
        _tweenScale = gameObject.AddComponent<TweenScale>();
        _tweenScale.enabled = false;
        _tweenScale.style = UITweener.Style.PingPong;
        _tweenScale.duration = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnHover(bool isHover)
    {
        StopAllCoroutines();

        if (isHover)
        {
            StartCoroutine(PressTrue());
        }
        else
        {
            StartCoroutine(PressFalse());
        }
    }

    /// <summary>
    /// Release is ignored, so the enlarged scale stays until hover-out or drag-out.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            StopAllCoroutines();
            StartCoroutine(PressTrue());
        }
    }


    protected virtual void OnDragOver()
    {
        StopAllCoroutines();
        StartCoroutine(PressTrue());
    }

    protected virtual void OnDragOut()
    {
        StopAllCoroutines();
        StartCoroutine(PressFalse());
    }

    IEnumerator PressFalse()
    {
        gameObject.transform.localScale = Vector3.one;

        float fromValue = 1.1f;
        float toValue = 1f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue < fromValue)
        {
            // Here the upper end is the one that moves, while the lower end stays at 1.
            fromValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.from = Vector3.one * fromValue;
            yield return null;
        }


        _tweenScale.from = Vector3.one * 1f;
        _tweenScale.to = Vector3.one * 1f;

        yield return null;

        _tweenScale.enabled = false;
    }

    IEnumerator PressTrue()
    {
        gameObject.transform.localScale = Vector3.one;

        yield return null;

        float fromValue = 1f;
        float toValue = 1.1f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue > fromValue)
        {
            // The lower end climbs toward 1.1, so the pulse narrows as the object grows.
            fromValue += RealTime.deltaTime * _scaleValue;
            _tweenScale.from = Vector3.one * fromValue;
            yield return null;
        }


        _tweenScale.from = Vector3.one * 1.1f;
        _tweenScale.to = Vector3.one * 1.1f;
        yield return null;


        _tweenScale.enabled = false;
    }
}
