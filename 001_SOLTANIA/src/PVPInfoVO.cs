/// <summary>
/// A PVP result extended with its battle data.
/// </summary>
public class PVPInfoVO : PVPResultVO
{
    public BattleInfoVO battle;
    public PVPInfoVO()
	{
	}
}
