/*
 * Applies UIClicker's gesture detection to a page list: drags and drag ends pass the accumulated
 * offset to the nearest parent UIDraggablePages, and single clicks call OnSingleClicked instead of
 * raising the click event.
 */
using UnityEngine;
[ExecuteInEditMode]
public class UIDraggablePagesClicker: UIClicker
{
    public UIDraggablePages DraggablePagesContainer;
    public delegate void SingleClickDelegate();
    public SingleClickDelegate OnSingleClicked = null;

    void Start()
    {
        if (DraggablePagesContainer == null)
             DraggablePagesContainer = NGUITools.FindInParents<UIDraggablePages>(gameObject);
	}

    public override void OnDragging()
    {
        if (DraggablePagesContainer != null)
             DraggablePagesContainer.OnDragging(this.mOffset);
    }
    public override void OnDragOver()
    {
        if (DraggablePagesContainer != null)
            DraggablePagesContainer.OnDraggOver(this.mOffset);
    }
    public override void OnSingleClick()
    {
        if (OnSingleClicked != null) OnSingleClicked();
    }
}
