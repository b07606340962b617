/// <summary>
/// BaseVO response that pairs DeckItemVO cards with an int array named deck.
/// </summary>
public class GetEnhanceCardsVO : BaseVO  
{
	public DeckItemVO[]	cards;
	public int[]		deck;
}
