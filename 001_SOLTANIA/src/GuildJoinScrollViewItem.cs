/*
 * A guild search result row that adds a join-rule label and a highlight to GuildScrollViewItem. A
 * click lights this row and sends ClickHappened with its GuildItem to joinScrollViewManager. A row
 * receiving ClickHappened turns its highlight off when the given guild's rank differs from its
 * own, so rows are told apart by rank alone.
 */
using UnityEngine;

public class GuildJoinScrollViewItem :  GuildScrollViewItem
{
	public EXT_UITiledSprite hightLightBGSprite;

	public UILabel ruleLabel;
	
	public GameObject joinScrollViewManager;

	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(this.gameObject).onClick = ItemClick;
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public override void SetContent(GuildItem voValue)
	{
		base.SetContent(voValue);

		// Join types 1, 2 and 3 pick the anyone, approval and invite-only rule texts; any other
		// value shows the invite-only text and logs an error.
		switch(voValue.joinType)
		{
			case 1:
				//open and accept anyone
                PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.anyone"));
				break;
			case 2:
				//need approval
                PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.approval"));
				break;
			case 3:
				//by invite only
                PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.invite"));
				break;
			default:
                PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.invite"));
				Debug.LogError("error join type! value: " + voValue.joinType);
				break;
		}
	}
	
	public void ItemClick(GameObject go)
	{
		hightLightBGSprite.gameObject.SetActive(true);
		joinScrollViewManager.SendMessage("ClickHappened", vo);
	}

	public void ClickHappened(GuildItem voValue)
	{
		if (this.vo.rank != voValue.rank) {
			hightLightBGSprite.gameObject.SetActive(false);
		}
	}

	public void UnClick()
	{
		hightLightBGSprite.gameObject.SetActive(false);
	}
}
