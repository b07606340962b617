/*
 * Fills one row of the guild boss result list with the member's rank, name and performance, plus
 * one label per child boss showing that member's win count there.
 */
using UnityEngine;

public class GuildBossResultMemberView : CommonListItem
{
	public UILabel rank;
	public UILabel name;
	public UILabel performance;
	public UILabel[] fightRecords;	// one a child boss, the first boss's first

	public override void SetContent(object data)
	{
		GuildBossResultMember vo = data as GuildBossResultMember;
		rank.text = vo.rank.ToString();
		name.text = vo.name;
		performance.text = vo.performance.ToString();
		for(int i = 0; i < fightRecords.Length; ++i)
		{
			// A new record is built for each label only to format the win count looked up for that
			// child ID.
			GuildBossFightRecord record = new GuildBossFightRecord();
			record.childId = i + 1;
			record.winCount = vo.GetFightRecord(record.childId);
			fightRecords[i].text = record.GetDesc();
		}
	}
}
