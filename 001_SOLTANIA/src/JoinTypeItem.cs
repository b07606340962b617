/*
 * Tracks which of three join-type checkboxes is chosen. Each OnNActivate handler, on a check,
 * stores 1, 2 or 3 in joinType and checks only the matching box through SetContent. SetEnable and
 * MarkUseable apply an enabled state or a label colour to every child checkbox.
 */
using UnityEngine;

public class JoinTypeItem : MonoBehaviour
{
    public UICheckbox check1;
    public UICheckbox check2;
    public UICheckbox check3;
    public int joinType = 1;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void SetEnable(bool enable)
    {
        UICheckbox[] checks = gameObject.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0, imax = checks.Length; i < imax; ++i)
        {
            checks[i].enabled = enable;
        }
    }
    public void SetContent(int joinType)
    {
        UICheckbox[] checks = gameObject.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0, imax = checks.Length; i < imax; ++i)
        {
            // Index i maps to join type i+1, in GetComponentsInChildren order including inactive
            // children; joinType 2 checks the second box found and clears the others.
            checks[i].isChecked = (joinType == (i + 1));
            HDebug.Log(i);
        }
    }

    public void MarkUseable(bool useable)
    {
        UICheckbox[] checks = gameObject.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0, imax = checks.Length; i < imax; ++i)
        {
            if (useable)
            {
                if (checks[i].text != null)
                {
                    Color c1 = new Color(254.0f / 255.0f, 241.0f / 255.0f, 212.0f / 255.0f);
                    // Usable labels get the colour (254, 241, 212)/255; others turn grey.
                    checks[i].text.color = useable ? c1 : Color.grey;
                }
            }
            else
            {
                if (checks[i].text != null)
                {
                    Color c1 = new Color(254.0f / 255.0f, 241.0f / 255.0f, 212.0f / 255.0f);
                    checks[i].text.color = useable ? c1 : Color.grey;
                }
            }
        }
    }

    /// <summary>
    /// Both orders of SetContent and storing joinType end in the same state: only the chosen box is
    /// checked.
    /// </summary>
    private void On1Activate(bool bCheck)
    {
        if (bCheck)
        {
            SetContent(1);
            joinType = 1;
        }
    }

    private void On2Activate(bool bCheck)
    {
        if (bCheck)
        {
            joinType = 2;
            SetContent(joinType);
        }
    }

    private void On3Activate(bool bCheck)
    {
        if (bCheck)
        {
            joinType = 3;
            SetContent(joinType);
        }
    }
}
