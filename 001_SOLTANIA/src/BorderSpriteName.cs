/// <summary>
/// Maps a card's border type to sprite names for three border styles. Each getter returns the
/// normal sprite when the type is 0 and the golden sprite for any other value.
/// </summary>
public class BorderSpriteName
{
    public static string normal1 = "common_icon_bg_2";
    public static string golden1 = "common_icon_bg_2g";
    public static string normal2 = "card_border_frame_camelot";
    public static string golden2 = "card_border_frame_camelotg";
    public static string normal3 = "BigCardBorder";
    public static string golden3 = "BigCardBorderg";

    /// <summary>
    /// Example: borderType 1, 2 or -1 all give golden1, and only 0 gives normal1. The other two
    /// getters apply the same test.
    /// </summary>
    public static string getSpriteByBorderType1(int borderType)
    {
        if (borderType == 0)
        {
            return normal1;
        }
        else
        {
            return golden1;
        }
    }

    public static string getSpriteByBorderType2(int borderType)
    {
        if (borderType == 0)
        {
            return normal2;
        }
        else
        {
            return golden2;
        }
    }

    public static string getSpriteByBorderType3(int borderType)
    {
        if (borderType == 0)
        {
            return normal3;
        }
        else
        {
            return golden3;
        }
    }
}
