/*
 * Holds the single native-keyboard session: the input that receives typed text and the handler
 * told about keyboard actions. Calls from the Android side arrive as strings in nativeCallback,
 * which parses them and routes each to the target or the handler. Replacing or clearing the
 * handler first commits the keyboard's current text to the current target and reports it as
 * AC_ENTER.
 */
using UnityEngine;

public class PrivetorInputMgr : MonoBehaviour
{
    public const string AC_ENTER = "ac_done";
    public const string AC_POSITION = "ac_pops";
    public const string AC_USER_ENTER = "ac_user_enter";
    private static PrivetorInputMgr _instance;

    protected bool needUpdate = false;
    protected bool keyboardShowd = false;
    protected IPrivetorInput _curTarget;
    protected ValnoVia.Core.IActionHandler _curHandler;
    public static PrivetorInputMgr getInstance() {

        // Created lazily on a new GameObject; the scene is not searched for an existing component.
        if ( _instance == null ) {

			GameObject gameObj = new GameObject("privetorInputMgr"); 
			_instance = gameObj.AddComponent<PrivetorInputMgr>(); 
		}
		
		return _instance;
    }


	public IPrivetorInput currentTarget {
		set {
			if(value == null) {
				Debug.Log(" set Current Null");
			}
			_curTarget = value;
        }
		get{
			return _curTarget;
		}
    }

    public ValnoVia.Core.IActionHandler currentHandler {
		set {
			// Swapping handlers commits the pending text to the old target and notifies the old
			// handler before the new one is stored.
			if(_curHandler != null) {
				changeToNext();
			}
			_curHandler = value;
        }
		get{
			return _curHandler;
		}
    }

    #region KEYBOARD

    public void openKeyBoard(int px, int py, int width, int height, bool singleLine = true, int align = -1) {
        
        PrivetorKeyBoard.openKeyBoard(px , py , width , height , singleLine , align );
        needUpdate = true;
        keyboardShowd = false;
    }

    public void close() {
        needUpdate = false;
        // The handler is cleared before the target because the setter's changeToNext still needs
        // the target to commit the text; swapping these two lines would drop it.
        currentHandler = null;
        currentTarget = null;
		PrivetorKeyBoard.closeKeyBoard();
	}

    public void nativeCallback(string content) {
         Debug.Log("Native Call:" + content);
        // Expects "action:number:text". For "3:0:hello", the first colon at 1 gives action 3, the
        // next at 3 gives number 0, and the text is "hello"; text after the second colon may
        // itself contain colons.
        int startIndex = 0;
        startIndex = content.IndexOf(":");
        int posOfAction = int.Parse(content.Substring(0, startIndex));
        int endIndex = 0;
        endIndex = content.IndexOf(":",startIndex + 1);
        int positionVarName = int.Parse(content.Substring(startIndex + 1  , endIndex - startIndex - 1 ));
        string strValue= content.Substring(endIndex + 1  );
        switch(posOfAction) {
            case 1://close
                close();
            break;

            case 2://position y changed
                callHandler(AC_POSITION, positionVarName);           
            break;

            case 3://syn input text
                if (currentTarget != null) {
                currentTarget.setText(strValue);
                }
            break;
            case 4://enter,for mutiline
                
                callHandler(AC_USER_ENTER, strValue);
                break;
        }
    }

    protected void changeToNext() {
        
        string text = PrivetorKeyBoard.getKeyBoardString();
        if ( currentTarget != null ) {
            // The target gets the text before the handler is told, so the handler sees the
            // committed value.
            currentTarget.setText(text);
            callHandler(AC_ENTER , text , currentTarget);
        }

        currentTarget = null; 
    }

    protected void callHandler(string type , object data , object sender = null) {
        
        // Without an explicit sender, the current target is reported as the source; with no
        // handler set, the action is dropped.
        if ( sender == null ) {
            sender = currentTarget;
        }
        
        if (_curHandler != null) {
            Debug.Log("call Handler type:" + type + " data:" + data + " sender:" + sender);
            _curHandler.handleAction(type, data, sender);
        }
    }

    #endregion
}
