/*
 * Gives a button a press animation on the first UIWidget found on this object or its children, to
 * which it adds a ping-pong TweenScale. Press and drag-over run PressTrue, which narrows the pulse
 * until the widget holds at 0.85. Release and drag-out run PressFalse, which bounces between 1 and
 * a ceiling that falls from 1.15 to 1. StartTween and StopTween let other code drive the same
 * effect, and StopTween and OnDisable both restore scale 1 with the tween off. The coroutines use
 * _widget and _tweenScale without checks, so they rely on Start having run.
 */
using UnityEngine;
using System.Collections;

public class ButtonTweenScale : MonoBehaviour
{

    /// <summary>
    /// Real-time rate per second for the moving end; the 0.15 gap between 1 and 0.85 closes in
    /// about 0.5 s.
    /// </summary>
    const float _scaleValue = 0.3f;

    TweenScale _tweenScale;

    UIWidget _widget;

    // Use this for initialization
    void Start()
    {
        // A widget is required; with none, the next line dereferences a null _widget.
        _widget = this.gameObject.GetComponentInChildren<UIWidget>();

        _tweenScale = _widget.gameObject.AddComponent<TweenScale>();
        _tweenScale.enabled = false;
        _tweenScale.style = UITweener.Style.PingPong;
        _tweenScale.duration = 0.1f;
    }

    /// <summary>
    /// Unlike OnPress, this does not stop coroutines that are already running.
    /// </summary>
    public void StartTween() {
        StartCoroutine(PressTrue());
    }

    /// <summary>
    /// The null checks let this run safely before Start has assigned the widget and tween.
    /// </summary>
    public void StopTween() {
        StopAllCoroutines();

        if (_widget != null)
        {
            _widget.gameObject.transform.localScale = Vector3.one;
        }
        
        if(_tweenScale != null)
        {
            _tweenScale.from = Vector3.one;
            _tweenScale.to = Vector3.one;
            _tweenScale.enabled = false;
        }
    }

    /// <summary>
    /// Hover is received but ignored; only press and drag change the scale.
    /// </summary>
    void OnHover(bool isHover)
    {

    }

    protected virtual void OnPress(bool isPressed) {
        StopAllCoroutines();
        if (isPressed)
        {
            StartCoroutine(PressTrue());
        }
        else
        {
            StartCoroutine(PressFalse());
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

    /// <summary>
    /// Resets the same way as StopTween, so the button starts at rest when it is enabled again.
    /// </summary>
    void OnDisable() {
        if (_widget != null)
        {
            _widget.gameObject.transform.localScale = Vector3.one;
        }

        if (_tweenScale != null)
        {
            _tweenScale.from = Vector3.one;
            _tweenScale.to = Vector3.one;
            _tweenScale.enabled = false;
        }
    }

    IEnumerator PressFalse()
    {
        // When from is exactly one, as StopTween, OnDisable and a finished PressFalse leave it,
        // there is no press shrink to bounce out of, so the tween is simply turned off.
        if (_tweenScale.from == Vector3.one) {
            _tweenScale.enabled = false;
            yield break;
        }

        _widget.gameObject.transform.localScale = Vector3.one;

        float fromValue = 1f;
        float toValue = 1.15f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue > fromValue)
        {
            // At 0.3 per second the ceiling falls from 1.15 to 1 in about 0.5 s of real time.
            toValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.to = Vector3.one * toValue;
            yield return null;
        }


        _tweenScale.from = Vector3.one * 1f;
        _tweenScale.to = Vector3.one * 1f;

        yield return null;

        _tweenScale.enabled = false;
    }

    IEnumerator PressTrue()
    {
        _widget.gameObject.transform.localScale = Vector3.one;

        float fromValue = 1f;
        float toValue = 0.85f;
        _tweenScale.from = Vector3.one * fromValue;
        _tweenScale.to = Vector3.one * toValue;
        _tweenScale.enabled = true;

        while (toValue < fromValue)
        {
            fromValue -= RealTime.deltaTime * _scaleValue;
            _tweenScale.from = Vector3.one * fromValue;
            yield return null;
        }


        // Holds the pressed scale until a release or drag-out starts PressFalse.
        _tweenScale.from = Vector3.one * 0.85f;
        _tweenScale.to = Vector3.one * 0.85f;
        yield return null;


        _tweenScale.enabled = false;
    }
}
