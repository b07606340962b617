/*
 * The beginner guide (FTE) stages the screens ask about by number through FTEProxy.IsStageComplete.
 */
namespace com.ralvimex.proxy
{
	public class BeginnerGuideProxy
	{
		/// <summary>
		/// Stage numbers are bit positions in the player's FTE flag. The global inventory guide
		/// waits for the first stage (0), as the private inventory's guide does.
		/// </summary>
		public enum guideType
		{
			InventoryGlobal = 0,
		}
	}
}
