/// <summary>
/// An army force that reads the rival side's squads and combos from the battle data.
/// </summary>
public class EnemyForce : ArmyForce
{
	public override string GetActor()
	{
		return "rival";
	}
	
	public override ArmyVO[] GetArmyList()
	{
		return mBattle.rivalSquads;
	}
	
	public override ArmyComboVO[][] GetComboList()
	{
		return mBattle.rivalCombos;
	}
	
}
