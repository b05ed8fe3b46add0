/*
 * Makes a UI object clickable by adding, where missing, a UIButtonMessage, a box collider sized to
 * its sprite and a scale effect on press. The delegate overloads store only the handler's method
 * name and the receiver object on the UIButtonMessage. Existing components are reused, so repeat
 * calls only update trigger, name and target.
 */
using UnityEngine;

public static class UIHelper
{
	public static void RegisterUIButtonHandler( GameObject uiObject, GameObject receiverObject, UIButtonHandler onButton, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick,bool isTweenScale = true )
	{
		UIButtonMessage buttonMessage = RegisterUIButtonHandler( uiObject, receiverObject, trigger,isTweenScale );
		
		if( buttonMessage != null )
		{
			// The delegate's own target instance is ignored, so the method must exist by this name
			// on a component of receiverObject.
			buttonMessage.functionName = onButton.Method.Name;
			buttonMessage.target = receiverObject;
		}
	}
	
	public static void RegisterUIButtonHandler( MonoBehaviour component, GameObject receiverObject, UIButtonHandler onButton, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick,bool isTweenScale = true  )
	{
		if( component != null )
		{
			RegisterUIButtonHandler( component.gameObject, receiverObject, onButton, trigger , isTweenScale);
		}
	}
	
	public static UIButtonMessage RegisterUIButtonHandler( GameObject uiObject, GameObject receiverObject, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick,bool isTweenScale = true )
	{
		if( uiObject == null )
			return null;
		
		if( receiverObject == null )
			return null;
		
		UIButtonMessage buttonMessage = uiObject.GetComponent<UIButtonMessage>();
		
		if( buttonMessage == null )
		{
			buttonMessage = uiObject.AddComponent<UIButtonMessage>();
		}
		
		buttonMessage.trigger = trigger;
		
		SphereCollider sphereCollider = uiObject.GetComponent<SphereCollider>();
		
		// An existing sphere collider counts as enough; a box collider is added only when neither
		// kind is present.
		if(sphereCollider == null) 
		{
			BoxCollider boxCollider = uiObject.GetComponent<BoxCollider>();
			
			if( boxCollider == null )
			{
				boxCollider = uiObject.AddComponent<BoxCollider>();
				boxCollider.isTrigger = true;
				// The default 1×1 size is replaced by the first child sprite's localSize, so a
				// 200×80 sprite gives a 200×80×0 collider.
				boxCollider.center = new Vector3(0,0,-3);
				boxCollider.size = new Vector3(1,1,0);
				
				UISprite sprite = uiObject.GetComponentInChildren<UISprite>();
				if( sprite != null )
				{
					boxCollider.size = new Vector3(sprite.localSize.x, sprite.localSize.y, 0);
				}
			}
		}
		
		if( isTweenScale == true )
		{
			// No ButtonTweenScale is added over a ButtonScale or over one added by an earlier call.
			ButtonScale buttonScale = uiObject.GetComponent<ButtonScale>();
			
			if( buttonScale == null && uiObject.GetComponent<ButtonTweenScale>() == null )
			{
				uiObject.AddComponent<ButtonTweenScale>();
			}
		}
		return buttonMessage;
	}
}
