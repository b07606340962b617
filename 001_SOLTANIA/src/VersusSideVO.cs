/*
 * One side of a versus screen: the leader card shown, the combos of each squad (null where a squad
 * is empty), and what the fight request needs: uid for a player, guild member or garrison,
 * battleId and finder for a robot boss.
 */
public class VersusSideVO
{
	public DeckItemVO hero;
	public ArmyComboVO[][] selfCombos;

	public string uid;
	public int battleId;
	public int finder;
}
