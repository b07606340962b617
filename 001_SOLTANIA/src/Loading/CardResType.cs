/*
 * How a card's picture is made (DeckItemVO.resType): one image, or a layered animated mesh
 * loaded from an asset bundle.
 */
namespace Loading
{
	public enum CardResType
	{
		IMAGE = 0,
		ANIMATIONMESH = 1,
	}
}
