/// <summary>
/// BaseVO response that holds the gallery as an array of DeckItemVO cards.
/// </summary>
public class GalleryVO : BaseVO
{
	public DeckItemVO[] gallery;
}
