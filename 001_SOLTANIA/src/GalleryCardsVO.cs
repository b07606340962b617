/*
 * Holds the full card list shown in the gallery.
 */
using System.Collections.Generic;

public class GalleryCardsVO
{
    public List<DeckItemVO> allCards; //从db里出来的
}
