/*
 * Language picker view. Awake builds a fixed pool of hidden options under the table. SetContent
 * fills them from the Lang/options JSON resource and checks the one whose id matches. A checked
 * option reports its id through onChoose to the action handler.
 */
using System.Collections.Generic;
using JsonFx.Json;
using ValnoVia.Core;
using UnityEngine;

public class SettingLangView : MonoBehaviour
{
    public LangOption itemPrefab;
    public UITable uiTable;
    public List<LangOption> options;
    public IActionHandler actionHandler;
    private bool isLoaded = false;

    void Awake()
    {
        // Eighteen slots are pooled; sharing radioButtonRoot makes them act as one radio group, so
        // checking one unchecks the others.
        for (int i=0;i<18;++i)
        {
            LangOption option = Instantiate(itemPrefab) as LangOption;
            option.transform.parent = uiTable.transform;
            option.transform.localScale = Vector3.one;
            option.radioButtonRoot = uiTable.transform;
            option.gameObject.SetActive(false);

            options.Add(option);
        }
        uiTable.repositionNow = true;
    }

    /// <summary>
    /// because the canvas sequence
    /// </summary>
    private void loadOptions()
    {
        TextAsset testAsset = Resources.Load("Lang/options", typeof(TextAsset)) as TextAsset;
        if (testAsset == null)
        {
            HDebug.Log("fuck, I can not get the language testAssets: ");
            return;
        }
        AppLangVO langVO = JsonReader.Deserialize<AppLangVO>(testAsset.text);
        if (langVO.lang != null)
        {
            int i = 0;
            int totalCount = options.Count;
            // Entries fill the slots in dictionary order; entries beyond the pool size are dropped
            // and unused slots stay hidden.
            foreach (var pair in langVO.lang)
            {
                if (i < totalCount)
                {
                    options[i].SetContent(pair.Key, pair.Value);
                    options[i].gameObject.SetActive(true);
                }
                else
                {
                    break;
                }
                ++i;
            }
        }
    }


    public void onChoose(LangOption option)
    {
        HDebug.Log("option choosed: " + option.langId);
        actionHandler.handleAction(SettingConstants.AC_CHOOSE_LANG, option.langId, this);
    }

    public void SetContent(string lang)
    {
        HDebug.Log("to set lang: " + lang + "\n");
        if (!isLoaded)
        {
            loadOptions();
            isLoaded = false;
        }
        // Every option is set checked or unchecked explicitly, so none stays checked when the id
        // matches no option.
        foreach (var _option in options)
        {
            _option.isChecked = _option.langId == lang;
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
}
