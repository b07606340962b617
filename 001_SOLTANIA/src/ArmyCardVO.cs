/// <summary>
/// Deck card type that inherits every DeckItemVO field and method unchanged.
/// </summary>
public class ArmyCardVO : DeckItemVO
{
}
