/// <summary>
/// Battle replay records: BattleInfoVO pairs a boss with self and rival squads, each an ArmyVO of
/// cards plus ATK and HP status, jagged combo arrays, the rounds fought and a winner string.
/// </summary>
public class ArmyVO
{
	public ArmyCardVO[] cards;
	public ArmyPowerVO status;
}

public class ArmyComboVO : ComboItemVO
{
	public string target;
	public string[] skillType;	
}

/// <summary>
/// Current ATK and HP, each beside its maximum.
/// </summary>
public class ArmyPowerVO
{
	public int maxATK;
	public int ATK;
	public int maxHP;
	public int HP;	
}

public class BattleInfoVO
{
	public BossItemVO boss;
	public ArmyVO[] selfSquads;
	public ArmyComboVO[][] selfCombos;
	
	public ArmyVO[] rivalSquads;
    public ArmyComboVO[][] rivalCombos;
	
	public PkRound[] rounds;
	public string winner;
}

/// <summary>
/// Card detail and lock replies each wrap a single DeckItemVO.
/// </summary>
public class CardDetailVO : BaseVO
{
	public DeckItemVO detail;
}
	
public class CardLocklVO : BaseVO
{
	public DeckItemVO lockcard;
}
