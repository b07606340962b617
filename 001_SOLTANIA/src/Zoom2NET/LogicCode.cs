/*
 * Logic result codes as compared with BaseVO.logicCode.
 */
namespace Zoom2NET
{
	public class LogicCode
	{
		public const ELogicCode SUCCESS = ELogicCode.SUCCESS;
	}
}
