/// <summary>
/// Evolve response that carries the resulting card.
/// </summary>
public class EvolveResultVO : BaseVO
{
    public DeckItemVO newCard;
}
