/*
 * A tab button that reports its index to TabManager when pressed. Its pressed look comes from the
 * manager's OnTabPressed broadcast rather than from the touch release.
 */
using UnityEngine;

public class UIGuildTabImageButton : UIImageButton
{
    public int MyIndexInGroup; 
    public GameObject TabManager;
    
    //In NGUI it will make a bug, and we take it into our code.
    public override void OnPress(bool pressed)
    {
        // Releases are ignored, as is a press on a tab that is already pressed, so a tab stays
        // pressed after the touch ends.
        if (pressed && !isPressed)
        {
            TabManager.SendMessage("OnTabPressed", MyIndexInGroup);
            base.OnPress(true);
        }
    } 

    public void OnTabPressed(int indexInGroup)
    {
        if(MyIndexInGroup == indexInGroup)
        {
            base.OnPress(true);            
        }
        else
        {
            base.OnPress(false); 
        }
        UpdateImage();
    }

    public override void UpdateImage()
    {
        if (target != null)
            {
                // The disabled sprite wins over the pressed one; an enabled, unpressed tab shows
                // the hover sprite while it is highlighted.
                if (isEnabled)
                {
                    if (isPressed)
                    {
                        target.spriteName = this.pressedSprite; 
                    }
                    else
                    {
                        target.spriteName = (UICamera.IsHighlighted(gameObject) ? this.hoverSprite : this.normalSprite);                        
                    }
                }
                else
                {
                    target.spriteName = this.disabledSprite;
                }
                if (makePixelPerfect)
                    target.MakePixelPerfect();
            }
    }
}
