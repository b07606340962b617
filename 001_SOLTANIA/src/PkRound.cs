/// <summary>
/// One battle round: attacker and defender team and squad, damage, avoid flag, skills, combos and
/// revive data. action defaults to true.
/// </summary>
public class PkRound
{
    public string attackTeam;
    public string attackSquad;
    public string defendTeam;
    public string defendSquad;
    public int hurtHP;
    public bool avoidHurt;
    public bool action = true;
    public PkSkill[] skills;
    public PkSkill[] combos;
    public PkSkill Revive;
    public int reviveAt; //武将的真实位置
}
