/// <summary>
/// Holds a mini-game result and builds display text from only the first reward entry.
/// GetRewardTitle and GetRewardDesc both prefer that entry's first card and fall back to its first
/// extra item. Before reading fix_name or fix_desc, they run the extra item through fixData, and
/// with neither card nor extra they return an empty string. The card description is a coloured
/// skill label, the skill name, a line break and the skill description, all looked up in DataStr by
/// skillId. reward is indexed directly, so it must not be null.
/// </summary>
public class MiniGameVO : BaseVO
{
    public int status;
    public QuestRewardVO[] reward;
    public int gems;
    public int token;
    public int type;
    public DeckItemVO banner;

    public string GetRewardDesc()
    {
        if (reward.Length <= 0)
            return string.Empty;

        var first = reward[0];
        if (first.card != null && first.card.Length > 0)
        {
            var skillId = first.card[0].skillId;
            string desc = "[FDCC90]" + DataStr.getString("common.card.skill.labelColon") + "[-]  "
                + DataStr.getString("skill.name." + skillId) + "\n";
            return desc + DataStr.getString("skill.desc." + skillId);
        }

        if (first.extra != null && first.extra.Length > 0)
        {
            var extraItem = first.extra[0];
            extraItem.fixData();
            return extraItem.fix_desc;
        }

        return string.Empty;
    }

    public string GetRewardTitle()
    {
        if (reward.Length <= 0)
            return string.Empty;

        var first = reward[0];
        if (first.card != null && first.card.Length > 0)
            return DataStr.getString("card.name." + first.card[0].id.ToString());

        if (first.extra != null && first.extra.Length > 0)
        {
            var extraItem = first.extra[0];
            extraItem.fixData();
            return extraItem.fix_name;
        }

        return string.Empty;
    }
}
