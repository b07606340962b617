/*
 * Shows details for a reward item or a card. Reward entries get a name, count, description and
 * icon texture. Deck cards get skill text, stars and a card image loaded through OTA_UITexture
 * into a pool chosen by display size. A placeholder material holds a local image when the card id
 * is missing or "0". It is created only when first needed and destroyed with the component.
 */
using UnityEngine;
using PrideRo;
using ValnoVia.Core;

public class ItemDetail : MonoBehaviour
{
	public EXT_UITexture image;
	
	public UILabel l_name;
	public UILabel l_num;
	public UILabel l_function;
	public UILabel l_funcDesc;
	
	public GameObject go_starlist;
	
	string mCardImgID;
	public Card.CardSizeT mSize;
	AssetPoolId mPoolId = AssetPoolId.MAXID;
	Material mUnknownMat;
	
	public void SetContent(object _vo) {
		if (_vo == null)
			return;
		// A null value or any other type leaves the labels as they are.
		if (_vo is RewardBaseVO) {
			RewardBaseVO vo = _vo as RewardBaseVO;
			l_name.text = vo.fix_name;
			l_num.text = "x" + vo.count;
			l_function.text = string.Empty;
			l_funcDesc.text = vo.fix_desc;
			// Drops any placeholder material that a previous card view set before the icon texture
			// is applied.
			image.material = null;
			go_starlist.SetActive(false);
			image.setTexture(TextureManager.Instance.GetTexture(vo.fix_icon),false);
		} else if (_vo is DeckItemVO) {
			DeckItemVO vo = _vo as DeckItemVO;
			
			l_name.text = vo.Name;
			
			l_num.text = "x" + vo.count;
			
			Utils.SetLabel(l_function, DataStr.getString("skill.name."+vo.skillId));
			Utils.SetLabel(l_funcDesc, DataStr.getString("skill.desc."+vo.skillId));
			
			_SetCardResource(vo.imgID, vo.IsFoil);
			go_starlist.SetActive(true);
			_UpdateStar (vo);
		}
	}
	
	public void Clean( ) {
		if (image != null) {
			image.releaseTexture();
		}
	}
	
	private void _UpdateStar( DeckItemVO mData  )
	{
		if (go_starlist != null)
		{
			for(int i = 0; i < 7; ++i)
			{
				Transform t = go_starlist.transform.GetChild(i);
				if(t != null)
				{
					t.gameObject.SetActive(i < mData.star);
				}
			}
		}
	}
	
	public AssetPoolId AssetPoolId {
		set {
			mPoolId = value;
		}
	}
	
	void _SetCardResource(object imgId, bool isFoil = false)
	{
		if (imgId == null)  
		{
			mCardImgID = "0";
		}
		else
			mCardImgID = imgId.ToString();
		
		// A null id was turned into "0" above, so both cases take this branch. The placeholder
		// material is assigned only when the image has no material yet.
		if (mCardImgID == "0") 
		{
			if(image.material == null)
			{
				if (mUnknownMat == null)
				{
					Shader shader = Shader.Find("Unlit/Transparent Colored");
					mUnknownMat = new Material(shader);
				}
				image.material = mUnknownMat;
			}
			
			image.material.mainTexture = Resources.Load("UI/unknow") as Texture2D;
		}
		else
		{
			OTA_UITexture texture = image.GetComponent<OTA_UITexture>();
			if (texture == null)
				texture = image.gameObject.AddComponent<OTA_UITexture>();
			
			int resVer = GDSProxy.Instance.GetOTAResVersion(mCardImgID, "0");
			
			AssetPoolId poolId = AssetPoolId.DEFAULT;
			// Sizes other than 126 and 640 keep the DEFAULT pool.
			switch (mSize)
			{
			case Card.CardSizeT.SIZE_126_126:
				poolId = AssetPoolId.CARD_126;
				break;
			case Card.CardSizeT.SIZE_640_960:
				poolId = AssetPoolId.CARD_640;
				break;
			}
			
			// the inner poolId has priority.
			if ((int)mPoolId < 12)
			{
				// A pool id given through the AssetPoolId setter replaces the size-based pool only
				// when its integer value is below 12.
				poolId = mPoolId;
			}
			
			// The 784x164 size goes through the ad-card loader, which takes no foil flag.
			if (mSize == Card.CardSizeT.SIZE_784_164)
			{
				texture.SetAdCardRes (mCardImgID, resVer, poolId, false);
			}
			else
				texture.SetCardRes(mCardImgID,mSize,resVer,poolId,false,isFoil);
		}
	}
	
	void Start() {
		
	}
	
	void OnDestroy() {
		if (mUnknownMat != null)
			Destroy(mUnknownMat);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
