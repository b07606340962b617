/*
 * Edits one of the squads held in DeckProxy. SetContent loads a squad index into the StorageDeck.
 * Each storage update refreshes the combo table, the squad number and the ATK/HP totals, and asks
 * the enclosing deck edit view to refresh its top bar. Combo clicks open that view's combo dialog,
 * and long presses highlight the combo's cards in the storage until released.
 * NewDeckEditPanelMediator.useOldDeckEdit decides which view type is searched for.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquadEditor : MonoBehaviour
{

    public UILabel squadIndex;
    public UILabel totalATK;
    public UILabel totalHP;

    public StorageDeck storage;

    public ComboTableView comboTable;

    public GameObject hero;

    /// <summary>
    /// Stays -1 until SetContent is first called; GetSquadIndex reports that state as 0.
    /// </summary>
    private int nIndex = -1;

    void Awake()
    {
        BindEvents();
    }

    void Start()
    {

    }

    void OnEnable()
    {
        UpdateHero();
    }

    private void BindEvents()
    {
        storage.StorageUpdateHandler += OnStorageUpdate;
        comboTable.singleClickHandler += OnComboClick;
        comboTable.longPressStartHandler += OnComboLongPress;
        comboTable.longPressOverHandler += OnComboLongPressOver;
    }

    public void SetContent(int index = 0)
    {
        nIndex = index;
        storage.SetContent(index);

        UpdateHero();
    }

    public int GetSquadIndex()
    {
        return nIndex == -1 ? 0 : nIndex;
    }

    public void SwitchSquad()
    {
        HDebug.Log("########################################## \n");
        // Cycles through squads 0 to maxSquadIndex. With maxSquadIndex 2, squad 2 wraps to 0, and
        // the initial -1 also goes to 0.
        SetContent((nIndex + 1) % (DeckProxy.maxSquadIndex + 1));
    }



    void UpdateHero()
    {
        // Squad 0 shows the hero object at a fixed scale. Any other index, including -1, hides it
        // by scaling to zero.
        if (nIndex == 0)
        {
            hero.transform.localScale = new Vector3(144f, 38f, 1);
        }
        else
        {
            hero.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }

    #region Event Handler
    /// <summary>
    /// The squad buttons map to zero-based indices 0, 1 and 2.
    /// </summary>
    void OnClickSquad1()
    {
        SetContent(0);
    }

    void OnClickSquad2()
    {
        SetContent(1);
    }

    void OnClickSquad3()
    {
        SetContent(2);
    }

    private void OnStorageUpdate(object sender, SimpleEventArgs args)
    {
        HDebug.Log("OnStorageUpdate\n");

        List<ComboItemVO> combos = storage.GetSquadCombos();
        comboTable.SetContent(combos);

        // The squad number is shown one-based.
        squadIndex.text = (storage.GetIndex() + 1).ToString();
        totalATK.text = storage.GetSquadProperty("ATK").ToString();
        totalHP.text = storage.GetSquadProperty("HP").ToString();


        //更新topinfo中的cost信息
        if (NewDeckEditPanelMediator.useOldDeckEdit)
        {
            DeckEditPanelView view = NGUITools.FindInParents<DeckEditPanelView>(this.gameObject);
            if (view != null)
            {
                view.UpdateTop();
            }
        }
        else
        {
            NewDeckEditPanelView view = NGUITools.FindInParents<NewDeckEditPanelView>(this.gameObject);
            if (view != null)
            {
                view.UpdateTop();
            }
        }


    }

    private void OnComboClick(object sender, SimpleEventArgs args)
    {
        HDebug.Log("pop up a dialog\n");
        ComboItemView item = args.data as ComboItemView;

        if (NewDeckEditPanelMediator.useOldDeckEdit)
        {
            DeckEditPanelView view = NGUITools.FindInParents<DeckEditPanelView>(this.gameObject);
            // Only combos that carry data open the dialog.
            if (view != null && item.data != null)
            {
                view.ShowCombo(item.data);
            }
        }
        else
        {
            NewDeckEditPanelView view = NGUITools.FindInParents<NewDeckEditPanelView>(this.gameObject);
            if (view != null && item.data != null)
            {
                view.ShowCombo(item.data);
            }
        }
    }

    void OnComboLongPress(object sender, SimpleEventArgs args)
    {
        ComboItemView item = args.data as ComboItemView;


        // Highlights only when the pressed item carries a card list; releasing always turns
        // highlighting off.
        if (item != null && item.data != null && item.data.cards != null)
        {
            storage.HighLight(item.data.cards);
        }
    }

    void OnComboLongPressOver(object sender, SimpleEventArgs args)
    {
        storage.TurnOffHighLight();
    }
    #endregion
}
