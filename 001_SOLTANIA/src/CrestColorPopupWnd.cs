/*
 * Builds and runs a scrolling popup of crest colour swatches. SetContent makes one
 * CrestColorTintItem per GuildProxy.CrestColor entry of the requested type and puts each one under
 * the grid. When an item is clicked it sends "ColorTintItemClick" back to this object.
 * ColorTintItemClick then remembers the choice, broadcasts it to every live item so each can set
 * its selection ring, and forwards it to CrestViewManager as "ColorChoosed". ClearColorTints has
 * to run before the list is built again, or the old swatches stay in the grid next to the new
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrestColorPopupWnd : MonoBehaviour
{

	public CrestColorTintItem colorItemPrefab;

    public UIDraggablePanel draggablePanel;

    public UIGrid grid;

    public UIPanel clipPanel;

    public GameObject CrestViewManager;

    /// <summary>
    /// Holds every swatch this window has created. SetContent appends to it and only
    /// ClearColorTints empties it.
    /// </summary>
    public List<CrestColorTintItem> colorList;

    /// <summary>
    /// The colour type last passed to SetContent. Only entries whose CrestColorType equals it
    /// become swatches.
    /// </summary>
    int MyType;

    /// <summary>
    /// The last colour chosen. It survives disable/enable, so OnEnable can scroll back to the start
    /// and reapply the selection.
    /// </summary>
    public GDS_CrestColor choosedVO;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        if (choosedVO != null)
        {
            // Puts the scroll panel back at its start and zeroes the clip offset while keeping its
            // size (z/w), so the list is shown from the top again.
            draggablePanel.transform.localPosition = new Vector3(1f,0);
            clipPanel.clipRange = new Vector4(0f, 0f, clipPanel.clipRange.z, clipPanel.clipRange.w);
            ColorTintItemClick(choosedVO);
        }
    }

    public void ClearColorTints()
    {
        foreach (CrestColorTintItem one in colorList)
        {
            if (one != null)
            {
                // DestroyImmediate removes the swatches in this same frame, so the grid no longer
                // holds them if SetContent fills it again right away.
                DestroyImmediate (one.gameObject);
            }
        }
        colorList.Clear();
        choosedVO = null;
    }

	// Update is called once per frame
	void Update ()
    {
	}

    public void SetEnableDraggableMove(bool enable)
    {
        if (draggablePanel != null)
        {
            draggablePanel.enableDrag = enable;
        }
    }

	public void SetContent(int type, int choosedId, bool bFirstTime = false)
	{
        MyType = type;
		foreach (GDS_CrestColor one in GuildProxy.CrestColor)
        {
            // On the first edit only non-premium colours are listed; otherwise every colour of the
            // type is listed.
            if (bFirstTime && !(one.IsPremium) || !bFirstTime)
            {
                if (one.CrestColorType != MyType)
                {
                    continue;
                }
    			CrestColorTintItem item = Instantiate(colorItemPrefab) as CrestColorTintItem;
    			item.gameObject.transform.parent = grid.gameObject.transform;
    			item.gameObject.transform.localPosition = new Vector3 (0, 0, -1);
    			item.gameObject.transform.localScale = new Vector3 (1, 1, 1);
                item.ColorViewManager = this.gameObject;
                // An item starts out selected when its ID matches choosedId. For example, with
                // choosedId 5, only the swatch for colour 5 shows its ring.
                bool choosed = one.CrestColorID == choosedId;
    			item.SetContent(one, choosed);
    			colorList.Add(item);
            }
		}
        // Asks the grid to lay out the newly added children, then resets the scroll position as
        // OnEnable does.
        grid.repositionNow = true;
        draggablePanel.transform.localPosition = new Vector3(1f,0);
        clipPanel.clipRange = new Vector4(0f, 0f, clipPanel.clipRange.z, clipPanel.clipRange.w);
	}

    public void ColorTintItemClick(GDS_CrestColor _vo)
    {
        choosedVO = _vo;
        foreach (CrestColorTintItem one in colorList)
        {
            // Skips swatches that have been destroyed or are inactive, since SendMessage is only
            // meant for live objects.
            if (one != null && one.gameObject != null && one.gameObject.activeInHierarchy)
            {
                one.gameObject.SendMessage("ColorTintItemClick", choosedVO);
            }
        }
        if (CrestViewManager != null)
        {
            CrestViewManager.SendMessage("ColorChoosed", _vo);
        }
    }
    
}
