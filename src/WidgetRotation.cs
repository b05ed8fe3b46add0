/*
 * Each frame, lowers the UIWidget's local z angle by 180 degrees per second of smoothed frame
 * time; it does nothing without a UIWidget.
 */
using UnityEngine;

public class WidgetRotation : MonoBehaviour {

    UIWidget widget;
	
	void Start () 
    {
        widget = gameObject.GetComponent<UIWidget>();
	}
	
	void Update () 
    {
        if (widget == null)
        {
            return;
        }
        Vector3 eulerAngles = widget.transform.localEulerAngles;
        eulerAngles.z -= Time.smoothDeltaTime * 180.0f;
        widget.transform.localEulerAngles = eulerAngles;
	}
}
