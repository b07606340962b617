/*
 * Fills and drives the item-use prompt. SetContent chooses between a plain use button and a
 * buy-and-use button with a cost, then sets the labels and icon. Both buttons report to the single
 * useItemHandler that its mediator sets.
 */
using UnityEngine;

public class UseItemPromptView : MonoBehaviour {
    public EXT_UITexture icon;
    public UILabel       name, desc, num, buttonDesc, BuyAndUseButtonDesc;
    public GameObject    UseButton;
	public GameObject 	BuyAndUseButton;
    public GameObject    closeObj;
    public GameObject    costObj;
    public UILabel       costAmount;

	private ItemVO        data;
    public UIEventListener.VoidDelegate useItemHandler;

	void Awake(){
        // Both buttons share ButtonClick, so the handler can tell them apart only by the
        // GameObject passed in.
        UIEventListener.Get(UseButton).onClick = ButtonClick;
		UIEventListener.Get (BuyAndUseButton).onClick = ButtonClick;
    }
    void OnEnable() {
    }

	void Update () {
	
	}

	void Start () {
	
	}

    public void SetContent(ItemVO item, int count, bool bItemCanUse, UseItemConfirmationVO.UseItemType tp, string buttonText = null, bool ignoreHave = false)
    {
        data = item;

        // Holding enough shows the use button and hides the cost; ignoreHave always takes the buy
        // path.
        if (!ignoreHave && data.itemCount >= count)
        {
            UseButton.SetActive(true);
            BuyAndUseButton.SetActive(false);
			
			if(!string.IsNullOrEmpty (buttonText))
				buttonDesc.text = buttonText;
			else
        	    buttonDesc.text = DataStr.getString("confirmDialog.use");
			
            costObj.SetActive(false);
        }
        else
        {
            UseButton.SetActive(false);
			BuyAndUseButton.SetActive(true);
			
			if(!string.IsNullOrEmpty (buttonText))
				BuyAndUseButtonDesc.text = buttonText;
			else if(bItemCanUse)
	            BuyAndUseButtonDesc.text = DataStr.getString("confirmDialog.buyAnduse");
			else BuyAndUseButtonDesc.text = DataStr.getString("confirmDialog.buy");
			
            costObj.SetActive(true);
            int iresult = 0;

            if (ignoreHave)
            {
                // With ignoreHave the full count is priced, otherwise only the shortfall; e.g.
                // price 20, count 5, holding 2 gives 60, or 100 with ignoreHave.
                iresult = item.GetPriceSale() * count;
            }
            else {
                iresult = item.GetPriceSale() * (count - item.itemCount);
            }
            costAmount.text = iresult.ToString();
        }

        name.text = DataStr.getString("item.name." + item.itemId);

        if (tp == UseItemConfirmationVO.UseItemType.PlayInfoType)
        {
            // This type shows the missing amount rather than the requested count.
            num.text = "x" + (count - data.itemCount).ToString();
        }
        else {
            num.text = "x" + count.ToString();
        }
        desc.text = DataStr.getString("item.desc." + item.itemId);
		icon.setTexturePath(TextureManager.Instance.GetItemPath(item.itemId.ToString()));
    }
    public void ButtonClick(GameObject obj)
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        useItemHandler(obj);
    }
}
