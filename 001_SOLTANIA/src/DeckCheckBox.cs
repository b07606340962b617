/*
 * Tab button for one squad slot in the deck editor, with its deck position held in index. show
 * sets a checked, normal or disabled sprite and scale from the editor's current squad, and locks
 * the slot when its index is above DeckProxy.maxSquadIndex. On click it restyles every sprite in
 * otherSprite, raises ClickHandler with the index, then sends a tutorial command notification.
 * Locked slots turn their collider off, so clicks cannot reach OnClick.
 */
using UnityEngine;
using System;

/// <summary>
/// attach to gameObject has collider and button 
///  index = deck position 

/// </summary>

public class DeckCheckBox : MonoBehaviour
{
	public UISprite backgroundSprite ;
    public UISprite lockedSprite;
    public UILabel indexLabel;
    public int index ;

    public NewDeckEditPanelView view;
    /// <summary>
    /// Assumes entry i is the background of the tab for deck position i, since OnClick compares i
    /// with index.
    /// </summary>
    public UISprite[] otherSprite;

	private string normalSpriteName = "button_nest_yellow";
	private string checkedSpriteName = "guild_tab_pressed";
	private string pressedSpriteName ="button_nest_down";
	private string disabledSpriteName = "button_nest_disabled";
	
	/// <summary>
	/// The checked tab is drawn larger than the normal one.
	/// </summary>
	private Vector3 normalScale = new Vector3(108, 56, 1);
	private Vector3 checkedScale = new Vector3(120, 66, 1);

	public event EventHandler<SimpleEventArgs> ClickHandler;

	private void OnPress(bool pressed)
	{
		// Only the press changes the look; the release leaves the pressed sprite until show or
		// another click restyles it.
		if(pressed == true)
		{
			backgroundSprite.spriteName = pressedSpriteName;
            backgroundSprite.transform.localScale = normalScale;
		}
	}
    public void show()
    {
        // The current squad gets the checked look even when locked; the locking below still
        // disables its collider.
        if (index == view.editor.GetSquadIndex())
        {
            backgroundSprite.spriteName = checkedSpriteName;
            backgroundSprite.transform.localScale = checkedScale;
        }
        else
        {
            if (index > DeckProxy.maxSquadIndex)
            {
                backgroundSprite.spriteName = disabledSpriteName;
            }
            else
            {
                backgroundSprite.spriteName = normalSpriteName;
            }
            backgroundSprite.transform.localScale = normalScale;
        }
        // An index above the max squad index is a locked slot: no collider, lock sprite on, number
        // label off.
        if (index > DeckProxy.maxSquadIndex)
        {
            this.collider.enabled = false;
            lockedSprite.enabled = true;
            indexLabel.enabled = false;
        }
        else
        {
            this.collider.enabled = true;
            lockedSprite.enabled = false;
            indexLabel.enabled = true;
        }
    }
    void OnClick()
    {
        for (int i = 0; i < otherSprite.Length;i++ ){
            if (i == index)
            {
                otherSprite[i].spriteName = checkedSpriteName;
                otherSprite[i].transform.localScale = checkedScale;
            }
            else
            {
                // With maxSquadIndex 2, clicking index 1 checks sprite 1, sets 0 and 2 to normal
                // and 3 onward to disabled.
                if (i > DeckProxy.maxSquadIndex)
                {
                    otherSprite[i].spriteName = disabledSpriteName;
                }
                else
                {
                    otherSprite[i].spriteName = normalSpriteName;
                }
                otherSprite[i].transform.localScale = normalScale;
            }
        }
        // Invoked without a null check, so a subscriber must be attached before any click; the
        // sender is the GameObject, not this component.
        ClickHandler(this.gameObject, new SimpleEventArgs(index));
        ApplicationFacade.Instance.SendNotification("fte_command_msg", FTEModules.fte_command_deck_edit_vault);
    }
}
