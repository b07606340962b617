/*
 * Answers game-data lookups and card calculations from one GDSVO table set, held by a singleton
 * that is created on first use and registers itself with ApplicationFacade when constructed. gdsVO
 * must be set before any other call, because every lookup reads its dictionaries. Setting it also
 * rebuilds an OTA index keyed by id and type. The gds_get* helpers turn any key into a string and
 * return null when the row is absent, while calcEvolveCost and calcFoilCost index the dictionaries
 * directly. The enhancement preview chains exp gain, level-up and HP/ATK recomputation on a new
 * DeckItemVO, using the grow, rare, evolve and special-enhance tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GDSProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "gds_proxy";

    private static GDSProxy _instance;

    private GDSVO _gdsVO;
    /// <summary>
    /// Index of gdsVO.ota by (id, type). KeyValuePair equality compares both strings, so one id can
    /// have one entry per type.
    /// </summary>
    private Dictionary<KeyValuePair<string, string>, OTAVersionVO> otaVersion = new Dictionary<KeyValuePair<string, string>, OTAVersionVO>();

    public GDSProxy() : base(NAME)
    {
        ApplicationFacade.Instance.RegisterProxy(this);
    }

    /// <summary>
    /// Created on first access. Because the constructor registers the proxy, each new instance
    /// registers with the facade again.
    /// </summary>
    public static GDSProxy Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GDSProxy();
            return _instance;
        }
    }

   /// <summary>
   /// Drops the static reference, so the next Instance access builds and registers a new proxy
   /// whose gdsVO stays null until it is set again.
   /// </summary>
   public static void onDestroy()
   {
     _instance = null;
   }

    public GDSVO gdsVO
    {
        get
        {
            return _gdsVO;
        }
        set
        {
            _gdsVO = value;
            // Rebuilding iterates value.ota, so the assigned GDSVO must carry a non-null ota list.
            ConstructOTADict();

        }
    }

    public int calcEvolveCost(DeckItemVO vo1, DeckItemVO vo2)
    {
        float cost = 0;
        if (vo1 == null || vo2 == null) return 0;
        // Keys are built by string concatenation, and a missing star or level row throws from the
        // dictionary indexer. Example: base evolve cost 100 + father price 20 at vo1's level +
        // mother price 15 at vo2's level = 135, truncated toward zero by the cast.
        cost = gdsVO.rare[vo1.star + ""].BaseEvolveCost + gdsVO.grow[vo1.level + ""].fatherprice + gdsVO.grow[vo2.level + ""].motherprice;
        return (int)cost;   
     }

    public int calcFoilCost(DeckItemVO vo1, DeckItemVO vo2)
    {
        float cost = 0;
        // Foil price for vo1's evolve level times the star-specific foil price at its level. A
        // star with no matching column gives 0, so the whole cost is 0.
        cost = gdsVO.evolveLevel[vo1.evolveLevel.ToString()].foilPrice * getFoilPrice(vo1);
        return (int)cost;
    }

    public int CalcEnhanceCost(DeckItemVO leader, List<DeckItemVO> trashList)
    {
        // Both rows are fetched first, and a missing one throws, so a caller never receives a
        // partial cost.
        GDS_RareVO rareVO = gds_getRareVO(leader.star);

        GDS_GrowVO growVO = gds_getGrowVO(leader.level.ToString());

        if (rareVO == null)
        {
            throw new Exception("gds error when calling CalcEnhanceCost(), null == rareVO");
        }
        if (growVO == null)
        {
            throw new Exception("gds error when calling CalcEnhanceCost(), null == cfg_leader");
        }

        // Base merge cost for the leader's rarity plus the target price at its level, then one
        // feeder price for each non-null entry. trashList itself must not be null.
        float cost = rareVO.BaseMergeCost + growVO.targetprice;
        foreach (DeckItemVO feeder in trashList)
        {
            if (feeder != null)
                cost += getFeederPrice(feeder);
        }
        return (int)cost;
    }

    /// <summary>
    /// Takes the feeder's star-specific price from its level row. A star outside 1–8 or a zero
    /// column falls back to the generic feederprice, e.g. star 3 with feederprice3 = 0 and
    /// feederprice = 40 gives 40.
    /// </summary>
    private float getFeederPrice(DeckItemVO feeder)
    {
        GDS_GrowVO growVO = gds_getGrowVO(feeder.level.ToString());
        float price = 0;
        switch (feeder.star)
        {
            case 1: price = growVO.feederprice1; break;
            case 2: price = growVO.feederprice2; break;
            case 3: price = growVO.feederprice3; break;
            case 4: price = growVO.feederprice4; break;
            case 5: price = growVO.feederprice5; break;
            case 6: price = growVO.feederprice6; break;
            case 7: price = growVO.feederprice7; break;
            case 8: price = growVO.feederprice8; break;
        }
        return (price > 0) ? price : growVO.feederprice;
    }

    /// <summary>
    /// Star-specific foil price from the level row with no generic fallback, so a star outside 1–7
    /// or a zero column yields 0.
    /// </summary>
    private float getFoilPrice(DeckItemVO feeder)
    {
        GDS_GrowVO growVO = gds_getGrowVO(feeder.level.ToString());
        float price = 0;
        switch (feeder.star)
        {
            case 1: price = growVO.foilprice1; break;
            case 2: price = growVO.foilprice2; break;
            case 3: price = growVO.foilprice3; break;
            case 4: price = growVO.foilprice4; break;
            case 5: price = growVO.foilprice5; break;
            case 6: price = growVO.foilprice6; break;
            case 7: price = growVO.foilprice7; break;
        }
        return price;
    }



    public DeckItemVO CalcEnhancedPreview(DeckItemVO leaderCard, List<DeckItemVO> trashList)
    {
        // Every change below is made on preview, a new DeckItemVO filled by CopyFrom from
        // leaderCard.
        DeckItemVO preview = new DeckItemVO().CopyFrom(leaderCard);

        HDebug.Log("CalcEnhancedPreview  card = " + preview.id + " exp = " + preview.exp + " lv =" + preview.level+ "\n");


        // The cap comes from the card table. A card id absent from it makes gds_GetCard return
        // null, and this line then throws.
        int maxlvl = GDSProxy.Instance.gds_GetCard(preview.id + "").MaxLevel;
        foreach (DeckItemVO trash in trashList)
        {
            GDS_SpecialEnhanceVO specialVO;
            GDS_RareVO rareVO;
            GDS_CardEvloveLevelVO evolveVO;
            float expAdd = 0;


            if (trash == null) continue;
            // Once the cap is reached, the remaining trash adds nothing to the preview. Null
            // entries are skipped.
            if (preview.level >= maxlvl) break;

            specialVO = gds_getSpecialEnhanceVO(trash.id);

            if (specialVO == null)
            {
                //normal case
                rareVO = gds_getRareVO(trash.star);
                evolveVO = gds_getEvolveVO(trash.evolveLevel);
                // Ordinary feeder: rarity base exp times evolve-level base exp, plus 70% of all
                // exp the feeder has accumulated. Example: 10 * 2 + 1000 * 0.7 = 720, truncated
                // when added to exp.
                expAdd = (float)(rareVO.BaseExp * evolveVO.BaseExp + _Get_Card_Total_Exp(trash) * 0.7);
                HDebug.Log("_AddExp_With_Trash  card = " + trash.id + " addExp = " + expAdd + "\n");
                preview.exp += (int)expAdd;


            }
            else
            {
                // A special entry with addLvl jumps levels, capped at the max, and discards
                // current exp. addExp is used only when addLvl is 0, and an entry with both at 0
                // adds nothing.
                if (specialVO.addLvl != 0)
                {
                    int newLvl = (preview.level + specialVO.addLvl);
                    preview.level = Mathf.Min(maxlvl, newLvl);
                    preview.exp = 0;


                }
                else if (specialVO.addExp != 0)
                {
                    preview.exp += specialVO.addExp;
                }
            }

            // Level-up runs after every feeder. Later feeders therefore build on levels already
            // gained, and the cap check above sees the new level.
            _UpdateLevel_With_Exp(preview);
        }
        // HP and ATK are recomputed once, from the final level.
        _Update_HP_ATK(preview);
        return preview;
    }

    public int GetMaxLevel(int cardId)
    {
        return gds_GetCard(cardId + "").MaxLevel;
    }



    /// <summary>
    /// Converts banked exp into levels in place and returns the same object. Each step spends the
    /// requirement of the current level: level 3 with 250 exp, needing 100 at level 3 and 200 at
    /// level 4, ends at level 4 with 150 exp. Below the cap, EXP is set to the next requirement
    /// (200 here). At the cap, level is clamped and both EXP and exp become 1.
    /// </summary>
    private DeckItemVO _UpdateLevel_With_Exp(DeckItemVO leader)
    {
        HDebug.Log("_UpdateLevel_With_Exp  card = " + leader.id + " exp = " + leader.exp + " lv = " + leader.level + "\n");
        int maxlvl = GDSProxy.Instance.gds_GetCard((object)leader.id).MaxLevel;
        for (int lv = leader.level; lv < maxlvl; lv++)
        {
            float lv_exp;
            lv_exp = getGrowExp(lv, leader.star);

            if (leader.exp < lv_exp)
                break;
            leader.level++;
            leader.exp -= (int)lv_exp;
        }

        if (leader.level < maxlvl)
        {
            leader.EXP = (int)getGrowExp(leader.level, leader.star);
        }
        else
        {
            leader.level = maxlvl;
            leader.EXP = leader.exp = 1;
        }

        return leader;
    }

    /// <summary>
    /// Exp required at level lv for the given star. A missing level row throws. A zero star column,
    /// or a star outside 1–8, falls back to the generic exp column.
    /// </summary>
    private float getGrowExp(int lv, int star)
    {
        GDS_GrowVO growVO = gds_getGrowVO(lv.ToString());

        if (growVO == null)
        {
            throw new Exception("gds error when calling getGrowExp(), return null ");
        }

        float exp = 0;
        switch (star)
        {
            case 1: exp = growVO.exp1; break;
            case 2: exp = growVO.exp2; break;
            case 3: exp = growVO.exp3; break;
            case 4: exp = growVO.exp4; break;
            case 5: exp = growVO.exp5; break;
            case 6: exp = growVO.exp6; break;
            case 7: exp = growVO.exp7; break;
            case 8: exp = growVO.exp8; break;
        }
        return (exp > 0) ? exp : growVO.exp;
    }

    public DeckItemVO _Update_HP_ATK(DeckItemVO card)
    {

        // GrowType holds one curve name, or an HP and an ATK name separated by a comma. With a
        // single name, ATK reuses the HP curve. Any name other than multiple1 or multiple2 selects
        // multiple3.
        string gt = GDSProxy.Instance.gds_GetCard(card.id).GrowType;
        string[] gts = gt.Split(',');
        string gt_hp = gts[0];
        string gt_atk = gts.Length > 1 ? gts[1] : gts[0];
        HDebug.Log("gt_hp = " + gt_hp + " gt_atk = " + gt_atk + "\n"); ;
        float hp = card.baseHP;
        float atk = card.baseATK;
        HDebug.Log("baseHP = " + hp + " baseATK=" + atk + "\n"); ;
        // to loop increase HP according to growVO.
        for (int lv = 1; lv <= card.level; lv++)
        {
            // Multipliers compound over levels 1 through card.level. For example, base HP 100 with
            // 1.1 at levels 1 and 2 gives 121 at level 2. A missing level row leaves growVO null
            // and throws.
            GDS_GrowVO growVO = gds_getGrowVO(lv);

            float hp_multiple = (gt_hp == "multiple1") ? growVO.multiple1 : ((gt_hp == "multiple2") ? growVO.multiple2 : growVO.multiple3); ;
            float atk_multiple = (gt_atk == "multiple1") ? growVO.multiple1 : ((gt_atk == "multiple2") ? growVO.multiple2 : growVO.multiple3);
            hp *= hp_multiple;
            atk *= atk_multiple;
        }
        card.HP = (int)hp;
        card.ATK = (int)atk;
        return card;
    }

    /// <summary>
    /// Total exp earned so far: the requirements of levels 1 to level-1 plus current exp. For
    /// example, level 3 with requirements 100 and 200 and 50 current exp gives 350.
    /// </summary>
    public int _Get_Card_Total_Exp(DeckItemVO card)
    {
        float exp = card.exp;
        for (int lv = 1; lv < card.level; lv++)
            exp += getGrowExp(lv, card.star);
        HDebug.Log("card id= " + card.id + " lv=" + card.level + " star=" + card.star + "exp=" + exp + "\n");
        return (int)exp;
    }

    /// <summary>
    /// Follows nextEvolve from the card for key. Returns null when either the card or its successor
    /// is absent from the table.
    /// </summary>
    public GDS_CardVO gds_GetNextEvolveCard(object key)
    {
        string sid = key.ToString();
        GDS_CardVO vo = gds_GetCard(sid);

        if (vo != null)
            vo = gds_GetCard(vo.nextEvolve + "");

        return vo;
    }

    /// <summary>
    /// Any key works through ToString, so an int id and its string form find the same row. Returns
    /// null when absent.
    /// </summary>
    public GDS_CardVO gds_GetCard(object key)
    {
        string sid = key.ToString();

        if (gdsVO.card.ContainsKey(sid))
        {
            return gdsVO.card[sid];
        }

        return null;
    }

    public GDS_DailyQuestTask gds_GetDailyQuestTask(object key) { 

        // key must be a boxed int, because the unboxing cast throws for any other type. The scan
        // returns the first task with that ID, or null.
        int questid = (int)key;
        if (gdsVO.dailyQuest == null) return null;

        foreach (GDS_DailyQuestTask vo in gdsVO.dailyQuest)
        {
	        if (vo.ID == questid) return vo;
        }
        return null;
    }


    /// <summary>
    /// Appends to result without clearing it. Adds up to three rewards whose LevelCap is at least
    /// level, in list order, and stops right after the third match. If the list is null, result is
    /// left unchanged.
    /// </summary>
    public void gds_GetAllDailyRewards(int level, ref List<GDS_DailyQuestReward> result)
    {
        int numOfReward = 0;
        if (gdsVO.dailyQuestRewards == null) return;
        foreach (GDS_DailyQuestReward vo in gdsVO.dailyQuestRewards)
        {
	        if (level <= vo.LevelCap)
	        {
		        numOfReward++;
		        result.Add(vo);
	        }
	        if (numOfReward > 2) break;
        }

    }

    public GDS_DailyQuestReward gds_GetDailyQuestReward(object key)
    {
        // Compares the string form of each ID with the key's string and returns the first match,
        // or null.
        string sid = key.ToString();
        foreach (GDS_DailyQuestReward vo in gdsVO.dailyQuestRewards)
	        if (vo.ID+"" == sid) return vo;
        return null;
    }

    public DeckItemVO gds_GetDeckItemVO(int cardId)
    {
        GDS_CardVO vo = gds_GetCard(cardId + "");
        return vo != null ? vo.ToDeckItemVO() : null;
    }

    /// <summary>
    /// This lookup and the three below share one pattern: turn the key into a string, then return
    /// the row, or null when it is missing, without throwing.
    /// </summary>
    public GDS_GrowVO gds_getGrowVO(object key)
    {
        string sid = key.ToString();

        if (gdsVO.grow.ContainsKey(sid))
        {
            return gdsVO.grow[sid];
        }

        return null;
    }

    public GDS_RareVO gds_getRareVO(object key)
    {
        string sid = key.ToString();

        if (gdsVO.rare.ContainsKey(sid))
        {
            return gdsVO.rare[sid];
        }

        return null;
    }


    public GDS_CardEvloveLevelVO gds_getEvolveVO(object key)
    {
        string sid = key.ToString();

        if (gdsVO.evolveLevel.ContainsKey(sid))
        {
            return gdsVO.evolveLevel[sid];
        }
        return null;
    }

    public GDS_SpecialEnhanceVO gds_getSpecialEnhanceVO(object key)
    {
         string sid = key.ToString();
         if (gdsVO.specialEnhance.ContainsKey(sid))
         {
             return gdsVO.specialEnhance[sid];
         }
         return null;   
    }

    //----  OTA  ----
    private void ConstructOTADict()
    {
        // Cleared first so a new gdsVO replaces the index rather than merging into it. For a
        // duplicate (id, type), the first entry stays and later ones are only logged.
        otaVersion.Clear();

        foreach (var vo in _gdsVO.ota)
        {
            KeyValuePair<string, string> pair = new KeyValuePair<string, string>(vo.id, vo.type);
            if (otaVersion.ContainsKey(pair) == false)
            {
                otaVersion.Add(pair, vo);
            }
            else
            {
                HDebug.Log(" ====================" + vo.id + "  " + vo.type);
            }
        }
    }

    /// <summary>
    /// Version of the (id, type) entry, or 5 when no entry exists.
    /// </summary>
    public int GetOTAResVersion(string id, string type)
    {
        KeyValuePair<string, string> pair = new KeyValuePair<string, string>(id, type);
        if (otaVersion.ContainsKey(pair))
            return otaVersion[pair].version;
        return 5;
    }

    /// <summary>
    /// True only for an existing entry with a non-zero isInitial.
    /// </summary>
    public bool IsInitialOTARes(string id, string type)
    {
        KeyValuePair<string, string> pair = new KeyValuePair<string, string>(id, type);

        if (otaVersion.ContainsKey(pair))
            return otaVersion[pair].isInitial != 0;
        return false;
    }

    /// <summary>
    /// Ids of each indexed entry whose type is the string 4 and whose isInitial is non-zero, in
    /// dictionary enumeration order.
    /// </summary>
    public List<string> GetInitialMiscOTARes()
    {
        List<string> initialMiscOTAIds = new List<string>();
        foreach (var otaConfig in otaVersion.Values)
        {
            if (otaConfig.type == "4" && otaConfig.isInitial != 0)
                initialMiscOTAIds.Add(otaConfig.id);
        }
        return initialMiscOTAIds;
    }
}
