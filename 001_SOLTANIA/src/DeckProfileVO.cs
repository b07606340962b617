/// <summary>
/// Deck presets. Parse turns the profileStr JSON into a list of DeckProfileOption entries, then
/// Check pads or trims that list to exactly nProfile entries, building a fresh list when parsing
/// produced nothing. Each new option starts with all 12 deck slots at -1 and heroImg -1.
/// </summary>
public class DeckProfileOption
{
    // 颜色问题，暂时在服务器保存
    public string name;
    public int totalATK;
    public int totalHP;
    public int totalCost;
    public int[] deck = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    public string rank = "e";
    public int heroImg = -1;
}

public class DeckLocalProfile
{
    public System.Collections.Generic.List<DeckProfileOption> options;
}

public class DeckOptionCost
{
    public string costType; //物品类型
    public int costNum;     //消耗物品的数量
}

public class DeckProfileVO
{
    public string profileStr;
    public DeckOptionCost[] slotCost;
    public DeckLocalProfile profile;
    /// <summary>
    /// nProfile is the option count Check enforces.
    /// </summary>
    public int nProfile = 3;
    public int maxProfile = 10;

    public void Parse()
    {
        profile = null;
        if (!string.IsNullOrEmpty(profileStr))
        {
            try
            {
                // Any deserialization error is swallowed, leaving profile null so that Check
                // rebuilds the default options.
                profile = JsonFx.Json.JsonReader.Deserialize<DeckLocalProfile>(profileStr);
            }
            catch (System.Exception)
            {
            }
        }
    }

    public void Check()
    {
        if (profile == null)
        {
            profile = new DeckLocalProfile();
            profile.options = new System.Collections.Generic.List<DeckProfileOption>();
            for (int i = 0; i < nProfile; ++i)
            {
                profile.options.Add(new DeckProfileOption());
            }
        }
        else
        {
            // Example: with nProfile 3, one saved option gains two blank ones, and five saved
            // options are cut to the first three below.
            for (int i = profile.options.Count; i < nProfile; ++i)
            {
                profile.options.Add(new DeckProfileOption());
            }
        }

        if (profile.options.Count > nProfile)
        {
            profile.options.RemoveRange(nProfile, profile.options.Count - nProfile);
        }
    }
}
