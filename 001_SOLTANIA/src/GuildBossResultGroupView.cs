/*
 * Shows one reward group with its own nested member list. When the inner table repositions, it
 * passes Reposition up to the parents so the outer list lays out again.
 */
using UnityEngine;

public class GuildBossResultGroupView : CommonListItem 
{
	public UILabel groupName;
	public CommonList memberList;
	public UITable listTable;
	
	public void Awake()
	{
		listTable.onReposition = OnReposition;
	}

	public override void SetContent(object data)
	{
		GuildBossResultGroup vo = data as GuildBossResultGroup;
		// groupId is zero-based: group 0 reads key rewardGroup_1.
		groupName.text = DataStr.getString("guild.boss.rewardGroup_" + (vo.groupId+1).ToString());
		memberList.SetContent(vo.members);
	}

	public void OnReposition()
	{
		gameObject.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
	}
}
