/*
 * Drives one element of a top status bar. A configured method name picks which Set routine updates
 * VisualComponent, and a click reports the element's ID. Set resolves that name by reflection on
 * its first call and invokes the routine on each later call. The gold, card-count, mockingjay and
 * friend-point routines show the value passed in args, or, when args carries no first value, read
 * the current value from PlayerInfoProxy's player data. Clicks reach OnClicked through the
 * UIEventListener hooked up in Start and go out through OnComponentClicked.
 */
using System;
using System.Reflection;
using UnityEngine;

public class TopStatusBarComponent : MonoBehaviour
{
    /// <summary>
    /// Identifier handed to OnComponentClicked when this element is clicked.
    /// </summary>
    public EStatusComponentID ID;   
    /// <summary>
    /// Object whose UILabel, or DeckStatus for SetCardNum, the setters update; Start logs an error
    /// when it is unassigned.
    /// </summary>
    public GameObject VisualComponent;
    public string SetterFunctionName;   // use function to set visual component attribute

    private MethodInfo Setter = null;   // corresonding setter function
    //------------- events
    public OnTopBarClickedDelegate OnComponentClicked = null;



	void Awake () 
    {
	
	}

    void Start()
    {
        if (VisualComponent == null)
        {
            Debug.LogError("TopStatusBarComponent should set the visual component property!");
        }

        UIEventListener listener = UIEventListener.Get(gameObject);
        if (listener != null)
        {
            // Assigning onClick replaces any handler already set on this listener rather than
            // adding to it.
            listener.onClick = OnClicked;
        }
    }

    /// <summary>
    /// Looks up the public method of this class named SetterFunctionName and stores it in Setter. A
    /// null or empty name, or a name with no matching method, raises an exception inside the try,
    /// which is logged together with the name and leaves Setter null.
    /// </summary>
    private void InitSetter()
    {
        // Cleared first so that a failed lookup below leaves no method from an earlier lookup
        // behind.
        Setter = null;
        try
        {
            if (SetterFunctionName.Length > 0)
            {
                Setter = typeof(TopStatusBarComponent).GetMethod(SetterFunctionName);
            }
            ParameterInfo[] infos = Setter.GetParameters();
            int originalLength = infos.Length;
            MethodInfo method = typeof(TopStatusBarComponent).GetMethod(SetterFunctionName);
            ParameterInfo[] infos1 = method.GetParameters();
            int length1 = infos1.Length;
        }
        catch (System.Exception e)
        {
            Debug.LogError("TopStatusBarComponent: "+SetterFunctionName + " : " + e.ToString());
        }
    }

    /// <summary>
    /// Resolves the setter lazily on first use and reuses it afterwards; args is passed to
    /// MethodInfo.Invoke as its parameter array. While lookup keeps failing, every call retries it,
    /// logs again and invokes nothing.
    /// </summary>
    public void Set(object[] args = null)
    {
        if (Setter == null)
        {
            InitSetter();
        }

        if (Setter != null)
        {
            Setter.Invoke(this, args);
        }
    }

    /// <summary>
    /// Treats a null array, an empty array or a null first element alike as no value given, which
    /// makes the calling setters fall back to the player data.
    /// </summary>
    private bool IsNullArguments(object[] args)
    {
        if (args == null || args.Length == 0 || args[0] == null)
		{
            return true;
        }

        return false;
    }

    #region Set Functions

    public void SetHP(object[] args = null)
    {
       
    }

    public void SetATK(object[] args = null)
    {
      
    }

    public void SetAP(object[] args = null)
    {
       
    }

    public void SetBP(object[] args = null)
    {
     
    }

    public void SetDeckRandk(object[] args = null)
    {
       
    }

    public void SetGold(object[] args = null)
    {
        UILabel label = VisualComponent.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        // With no value given, shows the player's gold; if the proxy or its data is missing, the
        // label keeps its old text.
        if (IsNullArguments(args))
        {
            if (PlayerInfoProxy.Instance() == null)
            {
                return;
            }
            PlayerInfo player = PlayerInfoProxy.Instance().data;
            if (player == null)
                return;

            // Appending string.Empty turns the number into text, e.g. 250 becomes "250".
            label.text = player.gold + string.Empty;
        }
        else
        {
            // The unboxing cast needs a boxed int; a long or float in args[0] throws
            // InvalidCastException.
            int gold = (int)args[0];
            label.text = gold + string.Empty;
        }
    }

    public void SetCardNum(object[] args = null)
    {
        DeckStatus pPieLeftTeams = VisualComponent.GetComponent<DeckStatus>();
        if (pPieLeftTeams == null)
        {
            return;
        }
        if (IsNullArguments(args))
        {
            pPieLeftTeams.UpdateCardNum();
        }
        else
        {
            // Expects args[0] as the current count and args[1] as the maximum, both boxed ints.
            // Only the first element is checked, so a one-element array throws
            // IndexOutOfRangeException. DeckStatus.SetValue takes the maximum first.
            int curCardnum = (int)args[0];
            int MaxCardnum = (int)args[1];
            pPieLeftTeams.SetValue(MaxCardnum, curCardnum);
        }
    }

    public void SetMockingJayNum(object[] args = null)
    {
        UILabel label = VisualComponent.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        // Falls back to the player's mockingjay card count; a null player leaves the label
        // unchanged.
        if (IsNullArguments(args))
        {
            PlayerInfo player = PlayerInfoProxy.Instance().data;
            if (player != null)
            {
                label.text = player.mockingjayCard.ToString();
            }
        }
        else
        {
            int mockingjayNum = (int)args[0];
            label.text = mockingjayNum.ToString();
        }
    }

    public void SetCenterTitle(object[] args = null)
    {
        UILabel label = VisualComponent.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        // args is not checked here, so it must hold at least one element; a non-string first value
        // yields null label text.
        string str = args[0] as string;
        label.text = str;

        Vector3 position = gameObject.transform.localPosition;
        // Recentres this object horizontally at half of UIRoot.screenWidth and keeps its y and z.
        gameObject.transform.localPosition = new Vector3(UIRoot.screenWidth / 2, position.y, position.z);
    }

    public void SetFriendPoints(object[] args = null)
    {
        UILabel label = VisualComponent.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        // Same fallback as SetGold, using the player's friend points.
        if (IsNullArguments(args))
        {
            if (PlayerInfoProxy.Instance() == null)
            {
                return;
            }
            PlayerInfo player = PlayerInfoProxy.Instance().data;
            if (player == null)
                return;
            label.text = player.friendPoint + string.Empty;
        }
        else
        {
            int friendPoints = (int)args[0];
            label.text = friendPoints + string.Empty;
        }
    }

    public void SetInventoryStackNum(object[] args = null)
    {
        UILabel label = VisualComponent.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        // Requires args holding a boxed int; there is no fallback to player data.
        int num = (int)args[0];
        label.text = num.ToString();
    }

    #endregion

    #region Events

    /// <summary>
    /// Forwards only this element's ID; the clicked object passed by the listener is ignored.
    /// </summary>
    private void OnClicked(GameObject obj)
    {
        if (OnComponentClicked != null)
        {
            OnComponentClicked(ID);
        }
    }

    #endregion
}
