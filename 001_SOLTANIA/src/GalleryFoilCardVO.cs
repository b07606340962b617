/// <summary>
/// A foil payload with one card, and a card subclass whose FromDeckItem copies a card through
/// CopyFrom and leaves foilCard null.
/// </summary>
public class GalleryFoilCardVO : BaseVO
{
    public DeckItemVO foiledCard;
}
public class DeckItemWithFoilVO : DeckItemVO
{
    public DeckItemVO foilCard;

    public static DeckItemWithFoilVO FromDeckItem(DeckItemVO deckItem)
    {
        DeckItemWithFoilVO ret = new DeckItemWithFoilVO();

        ret.CopyFrom(deckItem);

        return ret;
    }
}
