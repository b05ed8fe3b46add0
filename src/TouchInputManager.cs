/*
 * Turns screen touches into an InputType value that callers read after each Update. Update runs
 * the half-screen scheme, where the side of the screen touched gives Left or Right. The other path
 * follows one finger from its Began touch. It moves a stick sprite around the start point within a
 * fixed radius and reports Left or Right after a sideways drag, Jump on an upward swipe and
 * JumpRelease when that finger lifts. SetUI must run before sprites are drawn or ChangeTouchMode
 * runs, since it sets the scale ratios and fetches the sprites.
 */
using UnityEngine;

public class TouchInputManager 
{
    /// <summary>
    /// Chooses the stick rules in UpdateInputType and whether VisibleStickUI may show the stick
    /// sprites; ChangeTouchMode flips it.
    /// </summary>
    public bool _IsStickMode = false;

    /// <summary>
    /// fingerId of the tracked touch, or -1 while no finger is tracked.
    /// </summary>
    private int _beganTouchIndex = -1;
    /// <summary>
    /// Cleared when Jump fires and set again once the finger is back at or below the start height
    /// or released, so one upward swipe yields one Jump.
    /// </summary>
    private bool _canJumping = true;
    private bool _isTouching = false;
    private bool _showUI = false;

    /// <summary>
    /// Start point of the tracked touch in screen pixels; stick mode shifts its x after each Left
    /// or Right.
    /// </summary>
    private Vector2 _beganTouchPosition = Vector2.zero;
    private Vector2 _spritePosition = Vector2.zero;
    private Vector2 _jumpPosition = Vector2.zero;

    /// <summary>
    /// Largest distance, in UI units, the stick sprite may sit from its base.
    /// </summary>
    private readonly float _diameter = 100f;
    /// <summary>
    /// Pixel thresholds for sideways and upward moves; SetUI divides them by the ratios.
    /// </summary>
    private float _sensitivityLR = 50f;
    private float _sensitivityJump = 150f;


    private const int checkFrameCount = 3;
    /// <summary>
    /// UI units per screen pixel, measured against a 720 by 1280 layout.
    /// </summary>
    private float _ratioX = 1;
    private float _ratioY = 1;

    private UISprite _stickImage = null;
    private UISprite _stickBackground = null;
    private UISprite _jumpPostionImage = null;
    private UISprite _modeImage = null;

    public InputType InputType { get; private set; }
    
	public TouchInputManager() 
    {
	}
    public void SetUI(UIRoot uiRoot, UISprite stickImage, UISprite stickBackground)
    {
        if (uiRoot != null)
        {
        }

        // Example: a 1080 by 1920 screen gives ratios of about 0.667, so _sensitivityLR becomes 75
        // pixels and _sensitivityJump 225 pixels. Calling SetUI twice divides the sensitivities
        // again.
        _ratioX = 720.0f / UnityEngine.Camera.mainCamera.GetScreenWidth();
        _ratioY = 1280.0f / UnityEngine.Camera.mainCamera.GetScreenHeight();
        _sensitivityLR /= _ratioX;
        _sensitivityJump /= _ratioY;

        // Needs a scene object named ModeImage with a UISprite in its children; otherwise this
        // line throws.
        _modeImage = GameObject.Find("ModeImage").GetComponentInChildren<UISprite>();
        // A press on the mode sprite goes to GameCtrl.getinstance.ChangeTouchMode.
        UIHelper.RegisterUIButtonHandler(_modeImage, GameCtrl.getinstance.gameObject, GameCtrl.getinstance.ChangeTouchMode, UIButtonMessage.Trigger.OnPress, true);
        _stickImage = stickImage;
        // The stickBackground argument becomes the jump marker that UpdateStickUI places above the
        // start point.
        _jumpPostionImage = stickBackground;

        _modeImage.gameObject.SetActive( false);

        // VisibleStickUI changes nothing until this flag is set.
        ShowUI(true);
    }

    public void Update()
    {
        UpdateHalfScreenInput();
    }

    private void UpdateTouchInput()
    {
        // Reset each frame so InputType only reports events from this frame.
        InputType = InputType.None;

        for (int i = 0; i < Input.touches.Length; i++) 
        {
            Touch touch = Input.touches[i];

            switch (touch.phase) 
            {
                case TouchPhase.Began: 
                {
                    // Only the first finger down is tracked; other fingers are ignored until it
                    // lifts.
                    if(_isTouching == false)
                    {
                        _isTouching = true;

                        _beganTouchPosition = touch.position;
                        _beganTouchIndex = touch.fingerId;
                        VisibleStickUI(true);
                    }

                    break;
                }

                case TouchPhase.Moved: 
                {
                    break;
                }

                case TouchPhase.Stationary: 
                {
                    break;
                }

                case TouchPhase.Ended: 
                {
                        // Only the tracked finger's end releases tracking, hides the stick and
                        // reports JumpRelease.
                        if (touch.fingerId == _beganTouchIndex)
                        {
                            _canJumping = true;
                            _isTouching = false;

                            _beganTouchIndex = -1;
                            VisibleStickUI(false);
                            InputType = InputType.JumpRelease;
                        }
                    break;
                }

                case TouchPhase.Canceled: 
                {
                    break;
                }
            }

            // Every touch that is not ending goes on; UpdateTouch drops all but the tracked
            // finger.
            if(touch.phase != TouchPhase.Ended)
                UpdateTouch(touch);
        }
    }

    private void UpdateHalfScreenInput()
    {
        // Stays None unless a finger is down this frame.
        InputType =  InputType.None;

        for (int i = 0; i < Input.touches.Length; i++) 
        {
            Touch touch = Input.touches[i];

            // Left of the middle gives Left, otherwise Right; on a 1080-pixel-wide screen x 539 is
            // Left and x 540 is Right. With several touches, the last one in Input.touches
            // decides.
            if(touch.position.x < Screen.width*0.5f)
            {
                InputType = InputType.Left;
            }
            else
            {
                InputType = InputType.Right;
            }
        }
    }
	private void UpdateTouch(Touch touch)
	{
        // Ignores any finger other than the one that began tracking.
        if (!_isTouching)
            return;

        if (_beganTouchIndex < 0)
            return;

        if (touch.fingerId != _beganTouchIndex)
            return;

        UpdateStickUI(touch.position, _beganTouchPosition);
        UpdateInputType(touch.position, _beganTouchPosition);
    }

    /// <summary>
    /// Applies the active scheme's rules; a Jump set here replaces a Left or Right set earlier in
    /// the same call.
    /// </summary>
    private void UpdateInputType(Vector2 currentPosition, Vector2 beganTouchPosition)
    {
        if (_IsStickMode)
        {
            // Example with start x 500 and _sensitivityLR 75: a finger at 420 is below 425, so
            // Left fires and the stored start moves to 420 + 90 = 510. Held at 420, it stays below
            // 435 and Left fires again each frame. The parameter copy keeps the old start for the
            // jump test below.
            if (currentPosition.x < beganTouchPosition.x - _sensitivityLR)
            {
                InputType = InputType.Left;
                _beganTouchPosition.x = currentPosition.x + _sensitivityLR*1.2f;
            }
            else if (currentPosition.x > beganTouchPosition.x + _sensitivityLR)
            {
                InputType = InputType.Right;
                _beganTouchPosition.x = currentPosition.x  - _sensitivityLR*1.2f;
            }

            // Maps pixels to UI units with the screen centre at 0, 0: on a 1080 by 1920 screen,
            // pixel 540, 960 becomes 0, 0.
            currentPosition.x *= _ratioX;
            currentPosition.y *= _ratioY;
            currentPosition.x -= 360;
            currentPosition.y -= 640;

            beganTouchPosition.x *= _ratioX;
            beganTouchPosition.y *= _ratioY;
            beganTouchPosition.x -= 360;
            beganTouchPosition.y -= 640;
            // Jump fires once the finger is more than 0.7 × _sensitivityJump above the start and
            // jumping is armed.
            if (currentPosition.y > beganTouchPosition.y + _sensitivityJump*0.7f && _canJumping)
            {
                InputType = InputType.Jump;
                _canJumping = false;
            }
            if (currentPosition.y <= beganTouchPosition.y)
            {
                _canJumping = true;
            }
        }
        else
        {
            // Half-screen rule in raw pixels; a finger exactly on Screen.width / 2 (integer
            // division) gives neither side.
            if (currentPosition.x < Screen.width / 2)
            {
                InputType = InputType.Left;
            }
            else if (currentPosition.x > Screen.width / 2)
            {
                InputType = InputType.Right;
            }

            // Here the jump threshold is 0.5 × _sensitivityJump, compared in pixels.
            if (currentPosition.y > beganTouchPosition.y + _sensitivityJump * 0.5f && _canJumping)
            {
                InputType = InputType.Jump;
                _canJumping = false;
            }
            if (currentPosition.y <= beganTouchPosition.y)
            {
                _canJumping = true;
            }
        }
        
    }

    /// <summary>
    /// Mouse version: pressing button 0 sets the start point and arms jumping, holding it runs the
    /// same rules as a tracked touch, and releasing it reports JumpRelease.
    /// </summary>
    private void UpdateMouseInput()
	{
        InputType = InputType.None;

        if (Input.GetMouseButtonDown(0))
        {
            VisibleStickUI(true);
            _canJumping = true;

            Vector3 mousePos = Input.mousePosition;

            _beganTouchPosition = mousePos;
            UpdateStickUI(mousePos, _beganTouchPosition);
        }

        if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = Input.mousePosition;

            UpdateStickUI(mousePos, _beganTouchPosition);
            UpdateInputType(mousePos, _beganTouchPosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            VisibleStickUI(false);
            InputType = InputType.JumpRelease;
        }
	}

    private void ShowUI(bool isShow)
    {
        _showUI = isShow;
    }

    private void VisibleStickUI(bool isVisible)
    {
        // Outside stick mode the sprites are always hidden.
        if (_IsStickMode == false)
            isVisible = false;
        if (_showUI == false) return;

        if (_jumpPostionImage != null)
        {
            _jumpPostionImage.enabled = isVisible;
        }
        if (_stickImage != null)
        {
            _stickImage.enabled = isVisible;
        }

        if (_stickBackground != null)
        {
            _stickBackground.enabled = isVisible;
        }
    }

    /// <summary>
    /// Places the base and the jump marker in UI units, with the marker _sensitivityJump above the
    /// base, and keeps the stick sprite within _diameter of the base.
    /// </summary>
    private void UpdateStickUI(Vector2 currentPosition, Vector2 beganTouchPosition)
    {
        currentPosition.x *= _ratioX;
        currentPosition.y *= _ratioY;
        currentPosition.x -= 360;
        currentPosition.y -= 640;

        beganTouchPosition.x *= _ratioX;
        beganTouchPosition.y *= _ratioY;
        beganTouchPosition.x -= 360;
        beganTouchPosition.y -= 640;
        Vector2 temp = beganTouchPosition;
        temp.y = beganTouchPosition.y + _sensitivityJump;
        _jumpPostionImage.transform.localPosition = temp;
        if (_stickImage != null)
        {
            // Example: base 0, 0 and finger 300, 400 are 500 apart, more than 100, so the stick
            // sits at 60, 80 on that line.
            if (Vector2.Distance(beganTouchPosition, currentPosition) > _diameter)
            {
                Vector2 offset = currentPosition - beganTouchPosition;
                offset.Normalize();
                offset *= _diameter;

                _stickImage.transform.localPosition = beganTouchPosition + offset;
            }
            else
            {
                _stickImage.transform.localPosition = currentPosition;
            }
        }

        if (_stickBackground != null)
        {
            _stickBackground.transform.localPosition = beganTouchPosition;
        }
    }

    /// <summary>
    /// Needs SetUI first, since _modeImage is only set there; the sprite name is swapped together
    /// with the flag.
    /// </summary>
    public void ChangeTouchMode()
    {
        if (_IsStickMode)
        {
            _IsStickMode = false;
            _modeImage.spriteName = "ThumbStickPad";
            _modeImage.Update();
        }
        else
        {
            _IsStickMode = true;
            _modeImage.spriteName = "play_ui_icon_star";
            _modeImage.Update();
        }
    }
}
