/*
 * Fills an item detail view from either a reward item or a deck card. A card shows skill texts, up
 * to seven stars and its image. The image is loaded through an OTA_UITexture component added on
 * first use. Card ID 0 or a null ID instead shows a local unknown-card texture on a material this
 * view creates and destroys itself.
 */
using UnityEngine;

public class ItemBrowser : MonoBehaviour
{
    public UILabel l_name;
    public UILabel l_num;
    public UILabel l_function;
    public UILabel l_funcDesc;

    public UnityEngine.GameObject go_starlist;

    public EXT_UITexture image;

    private AssetPoolId mPoolId = AssetPoolId.MAXID;

    private string mCardImgID;

    private Material mUnknownMat;

    public Card.CardSizeT mSize;  //尺寸


    // 赋值
    public void SetContent(object _vo)
    {
        // Null does nothing. An object of neither type leaves the view unchanged.
        if (null == _vo) return;

        // 道具数据
        if (_vo is RewardBaseVO)
        {
            RewardBaseVO vo = _vo as RewardBaseVO;
            l_name.text = vo.fix_name;
            l_num.text = "x" + vo.count;
            l_function.text = string.Empty;
            l_funcDesc.text = vo.fix_desc;
            // Clears any material a previous card left on the texture before the reward icon is
            // set.
            image.material = null;
            go_starlist.SetActive(false);
            image.setTexture(TextureManager.Instance.GetTexture(vo.fix_icon));

        }

        // 卡牌数据
        if (_vo is DeckItemVO)
        {
            DeckItemVO vo = _vo as DeckItemVO;
            l_name.text = vo.Name;
            l_num.text = "x" + vo.count;
            PrideRo.Utils.SetLabel(l_function, DataStr.getString("skill.name." + vo.skillId));
            PrideRo.Utils.SetLabel(l_funcDesc, DataStr.getString("skill.desc." + vo.skillId));
            _SetCardResource(vo.imgID);
            go_starlist.SetActive(true);
            _UpdateStar(vo);
        }
    }

	public void Clean(){
		if(image != null){
			image.releaseTexture();
		}
	}

    private void _UpdateStar(DeckItemVO mData)
    {
        if (go_starlist != null)
        {
            // Shows the first mData.star of the seven star children. A value of 7 or more shows
            // all of them, and 0 or less hides all.
            for (int i = 0; i < 7; ++i)
            {
                Transform star = go_starlist.transform.GetChild(i);				
				if(star != null){
					star.gameObject.SetActive(i < mData.star);
				}
            }
        }
    }

    public AssetPoolId AssetPoolId
    {
        set { this.mPoolId = value; }
    }

    private void _SetCardResource(object imgId)
    {
        // A null ID and the ID "0" both lead to the unknown-card image.
        if (imgId == null)
        {
            mCardImgID = "0";
        }
        else
        {
            mCardImgID = imgId.ToString();
        }


        if (mCardImgID == "0")
        {
            // The unknown material is created once and reused, and it is only assigned when the
            // image has no material. Otherwise the texture is swapped on the existing material.
            if (image.material == null)
            {
                if (mUnknownMat == null)
                {
                    Shader s = Shader.Find("Unlit/Transparent Colored");
                    mUnknownMat = new Material(s);
                }
                image.material = mUnknownMat;
            }
            image.material.mainTexture = Resources.Load("UI/unknow") as Texture2D;
            return;
        }

        OTA_UITexture cardTxr = image.GetComponent<OTA_UITexture>();

        if (cardTxr == null)
        {
            cardTxr = image.gameObject.AddComponent<OTA_UITexture>();
        }

        int ver = GDSProxy.Instance.GetOTAResVersion(mCardImgID, "0");
        // Sizes other than 126 and 640 use the DEFAULT pool.
        AssetPoolId poolId = AssetPoolId.DEFAULT;

        switch (mSize)
        {
            case Card.CardSizeT.SIZE_126_126:
                poolId = AssetPoolId.CARD_126;
                break;
            case Card.CardSizeT.SIZE_640_960:
                poolId = AssetPoolId.CARD_640;
                break;
        }
        // mPoolId starts as MAXID. Only a value assigned through AssetPoolId whose integer is
        // below 12 replaces the size-based pool.
        if ((int)this.mPoolId < 12)
        {
            poolId = this.mPoolId;
        }

        // The 784x164 size goes to the ad-card loader, which takes no size argument.
        if (mSize == Card.CardSizeT.SIZE_784_164)
        {
            cardTxr.SetAdCardRes(mCardImgID, ver, poolId);
        }
        else
        {
            cardTxr.SetCardRes(mCardImgID,mSize, ver, poolId);
        }

    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        if (mUnknownMat != null)
        {
            Destroy(mUnknownMat);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
