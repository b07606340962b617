/*
 * On iPhone this component swaps an NGUI UIInput for a native text field (TextField) while the
 * input is selected; on every other platform it does nothing. Selecting the input hides the NGUI
 * label, creates the native field, places it over the widget's screen rectangle and copies the
 * text and settings across. Update then polls the native keyboard for done, hide, show and height
 * changes and forwards each to the matching public delegate field. Hiding copies the native text
 * back into the UIInput and destroys the native field, so every selection builds a fresh field.
 */
using UnityEngine;
public delegate void KeyboardWillShowEvent(float keyboarHeight);
public delegate void KeyboardWillHideEvent();
public delegate void KeyboardActionEvent();
public delegate void KeyboardHeightChangeEvent(float keyboardHeight);

public class IosNativeInput : MonoBehaviour {
    private bool mIsIos = false;
    private UIInput mInput;
    private bool mIsSelected=false;
    /// <summary>
    /// True between a show event and the next hide, so each show or hide handler fires once per
    /// change rather than every frame the flag is polled.
    /// </summary>
    private bool mIsShow;
    /// <summary>
    /// Last height sent to the height handler; it starts at 0, so the first nonzero reading is
    /// always reported.
    /// </summary>
    protected float keyboardHeight;

    public KeyboardWillShowEvent mKeyboardWillShowHandler;
    public KeyboardWillHideEvent mKeyboardWillHideHandler;
    public KeyboardActionEvent mKeyboardActionHandler;
    public KeyboardHeightChangeEvent mKeyboardHeightChangedHandler;

    
    public int maxChars = 0;
    public int returnKeyType = 9;
    public float fontSize = 18;

    //for frame!!bad,but can't find better way
    protected int nFrame = 0;
    /// <summary>
    /// nFrame counts UpdateTextFieldFrame calls since the last reset; nHeightFrame counts every iOS
    /// Update tick and is never reset.
    /// </summary>
    protected int nHeightFrame = 0;

    void Start () {
        // Update and OnSelect both return at once when this is false.
        mIsIos = Application.platform == RuntimePlatform.IPhonePlayer;
        mInput = GetComponent<UIInput>();
        if(mInput == null)    {
            throw new System.Exception("IosNativeInput exception: UIInput not found");
        }
 
        if(mIsIos)    {
            // Only the NGUI input component is switched off; this MonoBehaviour stays active and
            // still receives OnSelect.
            mInput.enabled = false;
        }
    }

    void OnDisable()
    {
        HDebug.Log("IOSNAtiveInput disabled:");
        // Goes through the hide path, so an open native field has its text copied back and is
        // destroyed before the object goes inactive.
        OnSelect(false);
    }
    
	void Update () {
        if (!mIsIos)
        {
            return;
        }

        if (mIsSelected)
        {
            UpdateTextFieldFrame();
        }
        OnCheckKeyboardHeight();
        
        // Polled in this order every frame: done action, then hide, then show.
        if (TextField.keyboardActionDone())
        {
            OnKeybaordActionDone();
        }

        if (TextField.keyboardWillHide())
        {
            OnkeyboardHide();
        }

        if (TextField.keyboardWillShow())
        {
            OnKeyboardShow();
        }
	}

    public void closeInput()
    {
        OnSelect(false);
    }

    public void OnDestroy()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && mIsSelected && TextField.enable)
        {
            TextField.destroy();
        }
    }

    void OnSelect(bool isSelected)
    {
        if (!mIsIos)
        {
            return;
        }
        bool wasSelected = mIsSelected;
        mIsSelected = isSelected;
        // Restarts the repositioning schedule in UpdateTextFieldFrame.
        nFrame = 0;
        if (isSelected)    {
            if (mInput != null && mInput.label != null && mInput.label.renderer != null)
            {
                // Hidden so the NGUI label does not show under the native field; OnkeyboardHide
                // turns it back on.
                mInput.label.renderer.enabled = false;
            }
            // The native field must exist before the frame, text and options below are pushed to
            // it.
            TextField.init();

            UpdateTextFieldFrame();
            TextField.setText(mInput.text);
            TextField.setKeyReturnType(returnKeyType);
            TextField.setMaxChars(maxChars);
            TextField.setFontSize(fontSize);
            TextField.setActive(true);
        }    else if (wasSelected && !mIsShow)    {
            // No show event was seen yet, so the hide path would do nothing; restore the label,
            // copy the text back and destroy the native field here.
            if (mInput != null && mInput.label != null && mInput.label.renderer != null)
            {
                mInput.label.renderer.enabled = true;
            }
            if (TextField.enable)
            {
                mInput.selected = false;
                mInput.text = TextField.text();
                TextField.setActive(false);
                TextField.destroy();
            }
        }    else    {
            // Has an effect only if a show event was seen since the last hide, because
            // OnkeyboardHide checks mIsShow.
            OnkeyboardHide();
        }
    }
    
    private void UpdateTextFieldFrame()
    {
        if (nFrame > 200)
        {
            return;
        }

        // Moves the field on even frames 0 to 10, then on every fifth frame from 15 to 200: 44
        // moves in all. nFrame stops rising once it passes 200.
        if ((nFrame <= 10 && nFrame % 2 == 0) || (nFrame > 10 && nFrame % 5 == 0))
        {
            Bounds boundLabel = CalculateWidgetScreenBounds(gameObject.transform);
            TextField.setFrame(boundLabel.min.x, boundLabel.min.y, boundLabel.size.x, boundLabel.size.y);
        }
        nFrame++;
    }
    private void OnCheckKeyboardHeight()
    {
        // The post-increment compares the old count, so the height is read when it was 1, 6, 11
        // and so on, once every five ticks, and only while a height handler is set.
        if (nHeightFrame++ % 5 == 1 && mKeyboardHeightChangedHandler != null)
        {
            float height = TextField.keyboardHeight();
            if (height != keyboardHeight)
            {
                // A height change restarts the repositioning schedule, so the field follows any
                // layout the handler moves.
                nFrame = 0;
                keyboardHeight = height;
                mKeyboardHeightChangedHandler(height);
            }
        }
    }

    private void OnKeyboardShow()
    {
        if (!mIsShow)
        {
            mIsShow = true;
            if (mKeyboardWillShowHandler != null)
            {
                mKeyboardWillShowHandler(TextField.keyboardHeight());
            }
        }
    }
    private void OnkeyboardHide()
    {
        if (mIsShow)
        {
            mIsShow = false;
            if (mKeyboardWillHideHandler != null)
            {
                mKeyboardWillHideHandler();
            }
            
            if (mInput != null && mInput.label != null && mInput.label.renderer != null)
            {
                mInput.label.renderer.enabled = true;
            }

            if (TextField.enable)
            {
                Debug.Log("iosNativeInput: 122" + " setText:" + TextField.text());
                // The NGUI input is deselected before its text is overwritten with the native
                // field's contents.
                mInput.selected = false;
                mInput.text = TextField.text();
                TextField.setActive(false);
                TextField.destroy();
            }
        }
    }

    private void OnKeybaordActionDone()
    {
        if (mKeyboardActionHandler != null)
        {
            mKeyboardActionHandler();
        }
    }

    /// <summary>
    /// Takes all UIWidgets under child, including child, and projects the four corners of each
    /// through UICamera.currentCamera into screen space, growing one Bounds around all of them.
    /// With no widgets it returns a zero-size box at the origin. Example: relativeSize (100, 40)
    /// and pivotOffset (-0.5, 0.5) give x0 = y0 = 0, so the corners sit at (±50, ±20) in the
    /// widget's local space.
    /// </summary>
    static public Bounds CalculateWidgetScreenBounds (Transform child)
    {
        UIWidget[] widget=child.GetComponentsInChildren<UIWidget>();
        
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        bool hasBounds = true;
        for (int b = 0, bend = widget.Length; b < bend; ++b)
        {
            UIWidget w = widget[b];

            Vector2 localSize = w.relativeSize;
            Vector2 localOffset = w.pivotOffset;
            Transform wt = w.cachedTransform;

            float x0 = (localOffset.x + 0.5f) * localSize.x;
            float y0 = (localOffset.y - 0.5f) * localSize.y;

            localSize *= 0.5f;
            Vector3 pos = new Vector3(x0 - localSize.x, y0 - localSize.y, 0f);
            pos = wt.TransformPoint(pos);
            pos = UICamera.currentCamera.WorldToScreenPoint(pos);
            // WorldToScreenPoint measures y from the bottom of the screen; flipping it measures
            // from the top, which is the y that setFrame receives.
            pos.y = Screen.height - pos.y;

            // The first corner seeds the bounds, so the initial zero box at the origin is never
            // included.
            if (hasBounds)
            {
                hasBounds = false;
                bounds = new Bounds(pos, Vector3.zero);
            }
            else
            {
                bounds.Encapsulate(pos);
            }
            
            pos = new Vector3(x0 - localSize.x, y0 + localSize.y, 0f);
            pos = wt.TransformPoint(pos);
            pos = UICamera.currentCamera.WorldToScreenPoint(pos);
            pos.y = Screen.height - pos.y;
            bounds.Encapsulate(pos);

            pos = new Vector3(x0 + localSize.x, y0 - localSize.y, 0f);
            pos = wt.TransformPoint(pos);
            pos = UICamera.currentCamera.WorldToScreenPoint(pos);
            pos.y = Screen.height - pos.y;
            bounds.Encapsulate(pos);

            pos = new Vector3(x0 + localSize.x, y0 + localSize.y, 0f);
            pos = wt.TransformPoint(pos);
            pos = UICamera.currentCamera.WorldToScreenPoint(pos);
            pos.y = Screen.height - pos.y;
            bounds.Encapsulate(pos);
        }
        return bounds;
    }
}
