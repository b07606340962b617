/// <summary>
/// A DeckItemVO used as a card reward, with no fields or behavior of its own.
/// </summary>
public class RewardCardVO : DeckItemVO
{
	public RewardCardVO()
	{
		
	}
}
