/// <summary>
/// Lists what to preload: integer lists for cards in three sizes and for bosses in two, plus misc
/// and scene names. OTAResType gives string codes for six resource kinds.
/// </summary>
public class OTAPreLoadCard
{
    public int[] size0;
    public int[] size1;
    public int[] size2;
}

public class OTAPreLoadBoss
{
    public int[] size2;
    public int[] size3;
}

public class OTAPreLoadVO
{
    public OTAPreLoadCard card;
    public OTAPreLoadBoss boss;
    public string[] misc;
    public string[] scene;
}

public class OTAResType
{
    public const string Card = "0";
    public const string Boss = "1";
    public const string Quest = "2";
    public const string Npc = "3";
    public const string Misc = "4";
    public const string Scene = "5";
}
