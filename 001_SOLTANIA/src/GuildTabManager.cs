/*
 * Keeps one tab selected in TabButtonGroup. Whenever the selected index changes, Notify sends
 * OnTabPressed with that index to every tab button and to this object's own components, so each
 * button shows pressed or normal.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildTabManager : MonoBehaviour
{
    public const int MAX_TAG_COUNT = 4;
    public List<UIGuildTabImageButton> TabButtonGroup  = new List<UIGuildTabImageButton>(MAX_TAG_COUNT);
    private int CurPressedButtonIndexInGroup;

	// Use this for initialization
	void Start ()
	{
	    Notify();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void Notify()
    {
        foreach (UIGuildTabImageButton item in TabButtonGroup)
        {
            if (item != null && item.gameObject != null)
            {
                item.gameObject.SendMessage("OnTabPressed", CurPressedButtonIndexInGroup);                
            }
        }
        gameObject.SendMessage("OnTabPressed", CurPressedButtonIndexInGroup);    
    }

    public void OnTabPressed(int indexInGroup)
    {
        // Pressing the already selected tab returns early. This also stops the recursion that the
        // SendMessage to this object would cause, since that message lands back in this method.
        if (indexInGroup == CurPressedButtonIndexInGroup)
        {
            return;
        }
        CurPressedButtonIndexInGroup = indexInGroup;
        Notify();
    }

    public void Reset()
    {
        CurPressedButtonIndexInGroup = 0;
        Notify();        
    }
}
