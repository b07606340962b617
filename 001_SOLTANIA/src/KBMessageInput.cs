/*
 * Wraps the chat input field. The InputEnabled setter toggles the send and field colliders and
 * swaps the placeholder text. On iPhone, Update attaches once to the IosNativeInput component and
 * subscribes to its keyboard events. Those events become action names passed to handler, with the
 * vertical move amount computed in UpdateKeyHeight. handler must be set before any keyboard event
 * arrives.
 */
using UnityEngine;

public class KBMessageInput : MonoBehaviour 
{
    public ValnoVia.Core.IActionHandler handler;	
	public UIButtonMessage SendButton;
    public UIInput InputField;
	public BoxCollider bcSendButton;
	public BoxCollider bcInputField;
	IosNativeInput iosNativeInput = null;
	
    Vector3 OriginPosition;
	Vector3 OriginLocalPosition;
	float InputMoveup = 0;
    public GameObject go_TestKeyBoard = null;
	bool inputEnabled = false;

    int testId = 0;
	void Start () {
	}


	public bool InputEnabled {
		get {
			return this.inputEnabled;
		}
		// The flag is stored before the null check, so the value is kept even when InputField is
		// missing. When InputField is present, both colliders must be assigned.
		set {
			this.inputEnabled = value;
			if (this.InputField == null) return;
			bcSendButton.enabled = value;
			bcInputField.enabled = value;
			if (value)
			{
				InputField.defaultText = DataStr.getString("chat.Input.Limit_Tip");
			}
			else
			{ 
				InputField.defaultText = DataStr.getString("chat.Input.Connect_Tip");
			}
			InputField.text = string.Empty;
		}
	}

	public void setConnecting(bool connect)
	{
	}

	public void show(){
	}
	public void hide(){
	}
	
	public void closeKeyBoard(){
		if(iosNativeInput != null){
			iosNativeInput.closeInput();
		}
	}
	
	/// <summary>
	/// Polls each frame on iPhone until the native component appears. A non-null iosNativeInput
	/// prevents subscribing again, so each handler is added once. maxChars is one more than the
	/// NGUI field's limit.
	/// </summary>
	public void Update(){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IosNativeInput ini = this.InputField.gameObject.GetComponent<IosNativeInput>();
			if(ini != null && iosNativeInput == null){
				ini.returnKeyType = 7;
				ini.maxChars = InputField.maxChars+1;
			    iosNativeInput = ini;
			    ini.mKeyboardWillHideHandler += OnKeyboardHide;
			    ini.mKeyboardWillShowHandler += OnKeyboardShow;
			    ini.mKeyboardActionHandler += onKeyboardActionDone;
			    ini.mKeyboardHeightChangedHandler += onKeyboardHeightChanged;
			}
		}
	}
	
	/// <summary>
	/// Cycles testId through 1, 2 and 0, simulating a show at 300, a height change to 400, and a
	/// hide.
	/// </summary>
	void TEST_OnKeyboardShow()
	{
		testId ++;testId %=3;
		switch(testId)
		{
		case 0:
			OnKeyboardHide();break;
		case 1:
			OnKeyboardShow(300);break;
		case 2:
			onKeyboardHeightChanged(400);
			break;
		}
	}
	
	protected int test_t = 0;
	protected int test_f = 0;
	protected string test_str = "";
	protected int test_cnt = 0;
	protected int test_max = 0;
	/// <summary>
	/// Expects "text,t,f" and sends t*f messages, one every 1/f seconds. For example, "hi,2,5"
	/// sends 10 messages 0.2 seconds apart. Input with fewer than three parts is sent as a command
	/// message. CancelInvoke stops any run already in progress.
	/// </summary>
	protected void testSend(string data)
	{	
		Debug.Log("TEST++++++=============="+data);
		if(data == null)return;
		string[] sarr = data.Split(",".ToCharArray());
		if(sarr.Length < 3){
		    handler.handleAction("action_cmd_message", data, null);
			return;
		}
		test_t = int.Parse(sarr[1]);
		test_f = int.Parse(sarr[2]);
		test_str = sarr[0];
		IsInvoking("fSend");
		CancelInvoke("fSend");
		test_cnt = 0;
		test_max = test_t*test_f;
		fSend();
	}
	/// <summary>
	/// The first message goes out immediately. Later ones reschedule until test_cnt reaches
	/// test_max; with f of 0, test_max is 0 and only one message is sent.
	/// </summary>
	protected void fSend()
	{
		handler.handleAction("action_send_message", "AUTOSEND: " + test_cnt+" ="+test_str, null);
		test_cnt ++;
		if(test_cnt < test_max)
			Invoke("fSend", 1.0f/test_f);
	}
	
	void onKeyboardHeightChanged(float height)
	{
		UpdateKeyHeight( height ,false);
	}
	
	/// <summary>
	/// Sends the native text as the done action, then clears both the native and NGUI text.
	/// </summary>
	void onKeyboardActionDone()
	{
		Debug.Log("ON KEYBOARD ACTION DONE");

		this.handler.handleAction("action_keyboard_done", TextField.text(), null);
		
        TextField.setText(string.Empty);
        this.InputField.text = string.Empty;
	}
	
	void OnKeyboardShow(float keyboardHeight)
	{
		  Debug.Log("OnKeyboardShow "+keyboardHeight);
        TextField.setAutoHideAfterDone(false);

        UpdateKeyHeight(keyboardHeight, true);
	}

	void OnKeyboardHide()
	{ 
		handler.handleAction("action_keyboard_hide", null, null);
	}
	
	protected float lastKeyboardHeight = 0;
	/// <summary>
	/// Heights below 0.1 are ignored and leave lastKeyboardHeight unchanged. On the first show, the
	/// move is keyboardHeight - Screen.height + the widget's top screen edge; for example, 300 -
	/// 1136 + 900 = 64. Later calls send the change from the previous height, for example 400 - 300
	/// = 100.
	/// </summary>
	protected void UpdateKeyHeight(float keyboardHeight, bool isFirstShow)
	{
	    ValnoVia.Util.KDebug.Log("...................... keyboard Height:{0}  lastHeight:{1}",keyboardHeight, lastKeyboardHeight);
		if(keyboardHeight < 0.1){
			return;
		}
        if(isFirstShow){
            Bounds sbounds = IosNativeInput.CalculateWidgetScreenBounds(this.gameObject.transform);
            InputMoveup = keyboardHeight - Screen.height + sbounds.max.y;
            handler.handleAction("action_keyboard_show", InputMoveup, null);
        }else{
            InputMoveup = keyboardHeight-lastKeyboardHeight;
            handler.handleAction("action_keyboard_height_change", InputMoveup, null);
        }
        lastKeyboardHeight = keyboardHeight;
	}
}
