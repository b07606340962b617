/// <summary>
/// Skill effects. PkSkill names the skill, the card, and the target team and squads. PkSkillDetail
/// holds the stat and status values.
/// </summary>
public class PkSkillDetail
{
    public int ATK;
    public int HP;
    public int AvoidHurt;
    public int Revive;
    public int stun;
    public int silence;
    public int freeze;
}
public class PkSkill
{
    public int skill;  // 技能类型
    public int card;
    public string targetTeam;
    public string[] targetSquad;
    public PkSkillDetail skillDetail;
}
