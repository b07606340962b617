/*
 * Lists the player's deck profiles so one can be loaded or saved. SetContent first works out
 * whether saving is allowed, then rebuilds one row per owned profile, plus a final "add profile"
 * row while there is still room, selects the first row and resets the scroll. Clicking an owned
 * row makes it the active row and enables the buttons. Load and save send notifications carrying
 * the active row's index. A screen mask stays up while the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckSelector : MonoBehaviour
{
    public DeckOption optionPrefab;
    public UIImageButton btn_load;
    public UIImageButton btn_save;
    public UILabel lb_slotInfo;
    public Transform root;

    public UIDraggablePanel dragPanel;

    DeckOption activeOption;
    List<DeckOption> options = new List<DeckOption>();
    bool bCanSave = true;

    void Awake() {
    }

    void OnEnable()
    {
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }
	void OnDisable()
    {
		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
	}
	
    DeckProxy deckProxy
    {
        get { return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy; }
    }

    public void SetContent()
    {
        // This must be set before InitOptions and SelectDefault, because EnableButtons reads it.
        bCanSave = !deckProxy.IsDeckEmpty() && !deckProxy.IsDeckSaved();
        InitOptions();
        SelectDefault();
        dragPanel.ResetPosition();
    }

    private void InitOptions()
    {
        Clear();
        // Check runs before nProfile and maxProfile are read below.
        DeckProxy.deckProfile.Check();

        int count = 0;
        for (; count < DeckProxy.deckProfile.nProfile; count++)
        {
            DeckOption option = Instantiate(optionPrefab) as DeckOption;
            option.transform.parent = root;
            option.transform.localScale = Vector3.one;
            // Rows stack downward 125 units apart; for example, the third row (count 2) sits at y
            // = -250.
            option.transform.localPosition = new Vector3(0, -count * 125, 0);
            option.SetContent(count);
            options.Add(option);
        }

        // The extra row reuses count, so it lands just below the last owned row. With 2 of 4
        // profiles owned, it gets index 2 at y = -250.
        if (DeckProxy.deckProfile.nProfile < DeckProxy.deckProfile.maxProfile)
        {
            DeckOption option = Instantiate(optionPrefab) as DeckOption;

            option.transform.parent = root;
            option.transform.localScale = Vector3.one;
            option.transform.localPosition = new Vector3(0, -count * 125, 0);
            option.SetContentTip(count);
            options.Add(option);
        }

        // Both buttons stay off until a row is selected.
        EnableButtons(false);

        lb_slotInfo.text = DeckProxy.deckProfile.nProfile + " / " + DeckProxy.deckProfile.maxProfile;
    }

    void Clear()
    {
        // max is captured up front. Destroy takes effect at the end of the frame, so GetChild(i)
        // still sees every child while this loop runs.
        for (int i = 0, max = root.childCount; i < max; ++i)
        {
            Transform t = root.GetChild(i);
            Destroy(t.gameObject);
        }
        options.Clear();
    }

    void SelectDefault() {
        // If no rows were built, options[0] throws and the catch leaves nothing selected.
        try {
            OnOptionClick(options[0]);
        } catch (System.Exception) {
        }
    }

    public void OnOptionClick(DeckOption target)
    {
        if (activeOption != null)
        {
            activeOption.MarkAsActive(false);
        }

        // An index at or past nProfile can only be the add row. Clicking it asks for a new profile
        // instead of selecting a row.
        if (target.mIndex < DeckProxy.deckProfile.nProfile)
        {   
            target.MarkAsActive(true);
            activeOption = target;
            EnableButtons(true);
        }
        else
        {
			EnableButtons(false);
			ApplicationFacade.Instance.SendNotification("command_add_deck_profile");
		}
	}

    public void onCloseClick()
    {
        gameObject.SetActive(false);

        // After hiding, every row is refreshed so it reflects any load or save.
        for (int i = 0, max = root.childCount; i < max; ++i)
        {
            Transform t = root.GetChild(i);
            DeckOption option = t.GetComponent<DeckOption>();
            if (option != null)
                option.UpdateOption();
        }
    }

    void OnLoadClick()
    {
        if (activeOption == null)
            return;

        onCloseClick();
        ApplicationFacade.Instance.SendNotification("command_load_deck_profile", activeOption.mIndex);
    }

    void OnSaveClick()
    {
        if (activeOption == null)
            return;

        // The save button is disabled right away, and the panel closes after a delay of 300.
        ApplicationFacade.Instance.SendNotification("command_save_deck_profile", activeOption.mIndex);
        activeOption.Refresh();
        btn_save.isEnabled = false;
        FPSDisplay.SetTimeout(300, () => { onCloseClick(); });
    }

    void EnableButtons(bool bTrue)
    {
        btn_load.isEnabled = bTrue;
        // Saving needs both a selected row and the bCanSave state from SetContent.
        btn_save.isEnabled = bTrue && bCanSave;
    }
}
