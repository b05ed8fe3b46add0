/*
 * Shows a single modal message popup, instantiated from a prefab under UIRoot. Create refuses to
 * build a second popup while the static IsCreate flag is set; callers then set the message, the
 * handlers and the layout with SetVisibleUI. A click clears both flags, runs the stored handler
 * and destroys the object. IsValid separates a popup closed through these paths from one destroyed
 * some other way, so OnDestroy clears IsCreate only when no close path ran. For ADYesNo, cancel
 * and DestroyPopUp also call ShowADMob on StateManager.
 */
using UnityEngine;

public class MessagePopupComponent : MonoBehaviour
{	
	//컨펌 버튼
	public GameObject ConfirmButton;
	//캔슬 버튼
	public GameObject CancelButton;
	//블랙 배경
	public GameObject BlackBG;
	//메시지
	public UILabel MessageLabel;
	
	public UITexture ADImage;
	public UISprite spr_title;
	public UISprite spr_decoTop;
	public UISprite spr_decoBottom;
	public UISprite spr_background;
	public UISprite spr_imageBG;
	
	private PopupType _type;
	private string _adUrl;
	
	#region [Property]
	/// <summary>
	/// Static, so it is shared by every instance and is the only guard Create checks.
	/// </summary>
	public static bool IsCreate { get; set; }	
	/// <summary>
	/// True from Init until a close path runs; OnDestroy reads it to decide whether IsCreate still
	/// needs clearing.
	/// </summary>
	public bool IsValid { get; set; }
	
	/// <summary>
	/// Set through SetConfirmButton; when it stays null, a click only closes the popup.
	/// </summary>
	private UIButtonHandler _confirmButton { get; set; }
	private UIButtonHandler _cancelButton { get; set; }
	#endregion
	
	private void Start()
	{
		Init();
	}

	public void Init()
	{		
		// UIHelper stores only the method name and this gameObject as target, so the click reaches
		// the method by name on this object.
		UIHelper.RegisterUIButtonHandler( ConfirmButton, gameObject, OnClickConfirmButton );
		UIHelper.RegisterUIButtonHandler( CancelButton, gameObject, OnClickCancelButton );
		
		IsValid = true;
	}
	
	public void SetConfirmButton( UIButtonHandler onButton )
	{
		_confirmButton = onButton;
	}
	
	public void SetCancelButton( UIButtonHandler onButton )
	{
		_cancelButton = onButton;
	}
	
	/// <summary>
	/// A null info leaves both the texture and _adUrl unchanged.
	/// </summary>
	public void SetADImageInfo(ADImageInfo info)
	{
		if (info != null)
		{
			ADImage.mainTexture = info.Texture;
			_adUrl = info.Url;
		}
	}
	
	public void SetMessage( string message )
	{
		MessageLabel.text = message;
		MessageLabel.MakePixelPerfect();
	}
	
	/// <summary>
	/// Offsets below are added to the current positions, so call this once per popup; a second
	/// ADYesNo call would move the buttons another 80 down.
	/// </summary>
	public void SetVisibleUI(PopupType type)
	{
		_type = type;
		
		switch (_type)
		{
			case PopupType.Confirm: 
			{
				// Only the cancel button stays visible, centred at the confirm button's height, so
				// a Confirm popup closes through OnClickCancelButton and runs the handler given to
				// SetCancelButton.
				CancelButton.transform.localPosition = new Vector3(0, ConfirmButton.transform.localPosition.y, ConfirmButton.transform.localPosition.z);
				ConfirmButton.SetActive(false);
			}
			break;
			case PopupType.YesNo: 
			{				
				//처음에 씬 만들때 Yes, No가 처음위치
			}				
			break;
			case PopupType.ADYesNo:
			{
				// ADYesNo layout: the label moves to a fixed spot, the buttons drop 80, the title
				// and top decoration rise 67, the bottom decoration drops 67 and the image frame
				// rises 51, leaving room for the ad image.
				MessageLabel.transform.localPosition = new Vector3(0.0f,-156.0f,0.0f);
				MessageLabel.fontSize = 28;
				CancelButton.transform.localPosition = new Vector3(CancelButton.transform.localPosition.x, 
				                                                   CancelButton.transform.localPosition.y - 80.0f,
				                                                   CancelButton.transform.localPosition.z);
				ConfirmButton.transform.localPosition = new Vector3(ConfirmButton.transform.localPosition.x,
				                                                    ConfirmButton.transform.localPosition.y - 80.0f,
				                                                    ConfirmButton.transform.localPosition.z);
				
				spr_title.transform.localPosition = new Vector3(spr_title.transform.localPosition.x, 
				                                                        spr_title.transform.localPosition.y + 67.0f, 
				                                                        spr_title.transform.localPosition.z);
				
				spr_decoTop.transform.localPosition = new Vector3(spr_decoTop.transform.localPosition.x, 
				                                                  spr_decoTop.transform.localPosition.y + 67.0f, 
				                                                  spr_decoTop.transform.localPosition.z);
				spr_decoBottom.transform.localPosition = new Vector3(spr_decoBottom.transform.localPosition.x, 
				                                                     spr_decoBottom.transform.localPosition.y - 67.0f, 
				                                                     spr_decoBottom.transform.localPosition.z);
				
				spr_imageBG.transform.localPosition = new Vector3(spr_imageBG.transform.localPosition.x, 
				                                                  spr_imageBG.transform.localPosition.y + 51.0f, 
				                                                  spr_imageBG.transform.localPosition.z);
				
				spr_imageBG.spriteName = "popup_bg3";
				spr_imageBG.MakePixelPerfect();
				
				spr_background.spriteName = "popup_form2";
				spr_background.MakePixelPerfect();
				
				// The ad image reacts on press rather than on click, with no scale tween, and
				// opens _adUrl.
				UIHelper.RegisterUIButtonHandler(ADImage.gameObject, gameObject, onPressAdImage, UIButtonMessage.Trigger.OnPress, false);
				ADImage.gameObject.SetActive(true);
			}
			break;
		}
	}
	
	private void onPressAdImage()
	{
		Application.OpenURL(_adUrl);
	}
	
	/// <summary>
	/// A popup still open when its scene goes (no close path ran) frees the flag as well.
	/// </summary>
	private void OnDestroy()
	{
		if (IsValid)
			IsCreate = false;
	}
    
	/// <summary>
	/// Closes without running either handler. Destroy takes effect at the end of the frame, so the
	/// ShowADMob call after it still runs.
	/// </summary>
	public void DestroyPopUp()
	{
		IsValid = false;
        IsCreate = false;
		if (ADImage != null)
		{
			ADImage = null;
		}
		Destroy (gameObject);
		if (_type == PopupType.ADYesNo)
		{
			StateManager.getinstance.ShowADMob( true , false );	
		}
	}
	
	public void OnClickConfirmButton()
	{
		// Flags are cleared before the handler runs, so the handler may call Create to open a new
		// popup.
		IsValid = false;
		IsCreate = false;
        if( _confirmButton != null )
            _confirmButton();
		if (ADImage != null)
		{
			ADImage = null;
		}
		
		Destroy( gameObject );		
	}
	
	private void OnClickCancelButton()
	{
		IsValid = false;
		IsCreate = false;
        if( _cancelButton != null )
            _cancelButton();
		if (ADImage != null)
		{
			ADImage = null;
		}
		Destroy( gameObject );	
		
		if (_type == PopupType.ADYesNo)
		{
			StateManager.getinstance.ShowADMob( true , false );	
		}
	}
	
	/// <summary>
	/// Returns null if a popup already exists, the prefab is missing or instantiation fails;
	/// IsCreate is set only after a successful instantiation.
	/// </summary>
	public static MessagePopupComponent Create()
	{
		if( IsCreate ) return null;
		
		Vector3 position = Vector3.zero;
		
		// 프리팹의 원본을 읽어옴
		GameObject res = Resources.Load( "Prefabs/UI/MessagePopup",  typeof( GameObject ) ) as GameObject;

		if( res == null ) return null;
		
		// The prefab's own world position is reused as the local position under UIRoot.
		position = res.transform.position;

		// 메모리상에 원본을 복제함(새로운 객체가 만들어짐)
		GameObject go = Instantiate( res ) as GameObject;
		
		if( go == null ) return null;
			
		IsCreate = true;

		// 객체가 속한 부모를 지정
		GameObject parent = GameObject.Find( "UIRoot" );

		go.transform.parent = parent.transform;

		// 생성된 부모 객체에 있는 Sprite 위치를 지정.
		go.transform.localPosition = position;
		go.transform.localScale = Vector3.one;
		
		return go.GetComponent<MessagePopupComponent>();
	}	
}
