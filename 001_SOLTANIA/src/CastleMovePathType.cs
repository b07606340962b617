/// <summary>
/// Values of UserCastle.moveType: 1 is a normal move, 2 a move out from the road the marcher was
/// on (鲁斯之脚), after which it stands at a castle and may march again.
/// </summary>
public class CastleMovePathType
{
	public const int outFrom = 2;
}
