/*
 * Input dialog view. Awake routes the two buttons to the okHandler and cancelHandler events that
 * the mediator subscribes to, and SetContent fills the description, character limit and default
 * text from a SingleInputVO.
 */
using UnityEngine;

public class SingleInputView : MonoBehaviour
{
    ItemVO data;
    public UILabel desc;
    public UIClicker buttonOk;
    public UIClicker buttonCancel;
	public UIInput inputBox;

    public event System.EventHandler<System.EventArgs> okHandler;
    public event System.EventHandler<System.EventArgs> cancelHandler;

    void Awake()
    {
        buttonOk.singleClickHandler += OnClickOK;
        buttonCancel.singleClickHandler += OnClickCancel;
    }

    void OnEnable()
    {
    }

    void Update()
    {
    }



    void Start()
    {

    }
    

    public void SetContent(SingleInputVO data)
    {
        desc.text = data.description;
        inputBox.maxChars = data.maxChar;
        inputBox.text = data.defaultValue;
    }

    public void OnClickOK(object obj, System.EventArgs arg)
    {
        okHandler(obj, arg);
    }
    public void OnClickCancel(object obj, System.EventArgs arg)
    {
        cancelHandler(obj, arg);
    }
}
