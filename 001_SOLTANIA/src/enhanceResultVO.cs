/// <summary>
/// BaseVO result that holds two DeckItemVO cards, newCard and oldCard.
/// </summary>
public class EnhanceResultVO : BaseVO
{
	public DeckItemVO		newCard;
	public DeckItemVO		oldCard;
}
