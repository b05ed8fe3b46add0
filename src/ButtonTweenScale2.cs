/*
 * Adds a ping-pong scale tween to the first UISprite on this object or its children and animates
 * it on hover, press and drag, gated by Step. While Step is nonzero every input handler returns at
 * once. SetStop(0) restores the tween settings and plays the release bounce, while any other value
 * only stores the step. Hover-in, press-down and drag-over narrow the pulse to hold at 0.85;
 * hover-out and drag-out bounce from 1.15 back to 1. The coroutines reset the scale of this
 * object, while the tween itself runs on the sprite's object.
 */
using UnityEngine;
using System.Collections;

public class ButtonTweenScale2 : MonoBehaviour
{
    /// <summary>
    /// Zero means input is live; any other value makes the hover, press and drag handlers ignore
    /// input.
    /// </summary>
    public int Step;
    const float _scaleValue = 0.3f;

    TweenScale _tweenScale;

    UISprite _sprite;

    // Use this for initialization
    void Start()
    {
        _sprite = this.gameObject.GetComponentInChildren<UISprite>();
        _tweenScale = _sprite.gameObject.AddComponent<TweenScale>();
        _tweenScale.enabled = false;
        _tweenScale.style = UITweener.Style.PingPong;
        _tweenScale.duration = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Style and duration are reapplied before the bounce, and Step is updated afterwards whatever
    /// its value.
    /// </summary>
    public void SetStop(int step)
    {
        if (step == 0)
        {
            _tweenScale.style = UITweener.Style.PingPong;
            _tweenScale.duration = 0.1f;

            StopAllCoroutines();
            StartCoroutine(HoverFalse());
        }

        Step = step;
    }

    void OnHover(bool isHover)
    {
        if (Step != 0) return;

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

    /// <summary>
    /// Only press-down reacts; release does nothing, so the 0.85 hold lasts until hover-out or
    /// drag-out.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (Step != 0) return;

        if (isPressed)
        {
            StopAllCoroutines();
            StartCoroutine(HoverTrue());
        }
    }


    protected virtual void OnDragOver()
    {
        if (Step != 0) return;
        Debug.Log("OnDragOver = ");
        StopAllCoroutines();
        StartCoroutine(HoverTrue());
    }

    protected virtual void OnDragOut()
    {
        if (Step != 0) return;
        Debug.Log("OnDragOut = ");
        StopAllCoroutines();
        StartCoroutine(HoverFalse());
    }

    IEnumerator HoverFalse()
    {
        gameObject.transform.localScale = Vector3.one;

        float fromValue = 1f;
        float toValue = 1.15f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue > fromValue)
        {
            // At 0.3 per second the ceiling falls from 1.15 to 1 in about 0.5 s.
            toValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.to = Vector3.one * toValue;
            yield return null;
        }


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
        float toValue = 0.85f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue < fromValue)
        {
            // The lower end slides from 1 to 0.85, so the pulse narrows until it is flat.
            fromValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.from = Vector3.one * fromValue;
            yield return null;
        }

        _tweenScale.from = Vector3.one * 0.85f;
        _tweenScale.to = Vector3.one * 0.85f;

        yield return null;


        _tweenScale.enabled = false;
    }
}
