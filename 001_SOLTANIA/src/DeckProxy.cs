/*
 * Keeps the player's card collection and current deck in static state, loads and saves them
 * through the game server, and derives squad stats, ranks, combos and team buffs from that state.
 * GetDeck and both collection requests post to the server, and their handlers run SetDeckAndCards
 * to rebuild cardMap, cardBaseIdMap and cardSlots before any notification goes out. The deck is
 * nSquad squads of nSquadSize consecutive slots in cardSlots, and maxSquadIndex, taken from the
 * unlock levels, bounds how many squads count. Query methods read cardSlots or cardMap, so they
 * reflect the last load, UseProfile call or evolve add/delete. Buff lookups turn deck minimums or
 * sums into config strings and match them against skillGds.
 */
using UnityEngine;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using JsonFx.Json;
using System.Reflection;
using System;
using DeckPartyCombo = System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<DeckItemVO>>>;

public class DeckProxy : Proxy {
    public const string NAME = "DeckProxy";

    public string saveDeckShowModuleName = string.Empty;
    public static int maxSquadIndex = 0; //index start from 0

    /// <summary>
    /// All cards the player owns, keyed by gid. It is static, so every DeckProxy instance shares
    /// it, and it is cleared and refilled on each SetDeckAndCards.
    /// </summary>
    public static Dictionary<int, DeckItemVO> cardMap = new Dictionary<int, DeckItemVO>();
    /// <summary>
    /// For each baseId, the number of owned cards with canEvolve set. GetEvolveCards only offers a
    /// baseId once this count is at least 2.
    /// </summary>
    public static Dictionary<int, int> cardBaseIdMap = new Dictionary<int, int>();
    /// <summary>
    /// One entry per deck position, with squad s occupying indices s*nSquadSize to s*nSquadSize+3.
    /// It holds null for an empty slot or a gid missing from cardMap.
    /// </summary>
    public static List<DeckItemVO> cardSlots = new List<DeckItemVO>();

    /// <summary>
    /// Maps a card id named in a squad-combo skill to every ComboItemVO that lists it. It is filled
    /// by GenerateCardComboList.
    /// </summary>
    public static Dictionary<int, List<ComboItemVO>> cardComboList = new Dictionary<int, List<ComboItemVO>>();

    public string GetDeckOKNotification = "getDeckOk";
    public static Dictionary<string, SkillVO> skillGds;
    public static DeckProfileVO deckProfile;

    private bool isFoilNew;
    /// <summary>
    /// The last card response. CaculateUnlock reads the player level from it and GetUnlockLevel
    /// reads the unlock thresholds from it.
    /// </summary>
    private GetCardsVO data;

    public const int nSquad = 3;
    public const int nSquadSize = 4;
    /// <summary>
    /// 3 squads of 4 give 12 slots, the length UpdateProfile writes and IsDeckSaved compares.
    /// </summary>
    public const int nTeamSize = nSquad * nSquadSize;

    public DeckProxy() : base(NAME) {}

    #region deck
    /// <summary>
    /// The profile is serialized inside a try, so if deckProfile or its profile cannot be
    /// serialized the request is sent without a "profile" argument. The module name
    /// "invalid_module" both adds ignoreRetry and suppresses the saveDeckOk notification in the
    /// handler.
    /// </summary>
    public void SaveDeck(string deckArray, string showModule = "") {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CardService.setDeck");
        args.Add("deck", deckArray);
        if (showModule == "invalid_module") {
            args.Add("ignoreRetry", "true");
        }
        try {
            string profile = JsonWriter.Serialize(deckProfile.profile);
            args.Add("profile", profile);
        } catch (Exception) {
        }

        // The handler reads this field when the response arrives, so a second SaveDeck before the
        // first completes makes both responses use the newer module name.
        saveDeckShowModuleName = showModule;
        DServerConnection.instance.Post<BaseVO>(
            "api/card/setdeck.php",
            args,
            SaveDeckComplteHandler,
            null
        );
    }
    public void SaveDeckComplteHandler(BaseVO vo) {
        HDebug.Log("update ok\n");

        if (saveDeckShowModuleName != "invalid_module") {
            SendNotification("saveDeckOk", vo, saveDeckShowModuleName);
        }
    }

    /// <summary>
    /// The notification name is stored in a field for complteHandler. The extra argument pair is
    /// sent only when both the key and the value are non-empty.
    /// </summary>
    public void GetDeck(string noficationName = "getDeckOk",
        string extraKey = "", string extraParam = "")
    {
        GetDeckOKNotification = noficationName;

        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CardService.getCards");
        if (!string.IsNullOrEmpty(extraKey) && !string.IsNullOrEmpty(extraParam)) {
            args.Add(extraKey, extraParam);
        }

        DServerConnection.instance.Post<GetCardsVO>(
            "api/card/getcards.php",
            args,
            complteHandler,
            null
        );
    }

    /// <summary>
    /// The static maps are rebuilt before the notification is sent, so listeners can read cardMap
    /// and cardSlots at once.
    /// </summary>
    private void complteHandler(GetCardsVO vo) {
        SetDeckAndCards(vo);
        SendNotification(GetDeckOKNotification, vo);
    }

    private void SetDeckAndCards(GetCardsVO vo) {
        // This assignment must come before CaculateUnlock, because that method reads the player
        // level from data.
        data = vo;
        deckProfile = vo.profileObj;
        deckProfile.Parse();

        #region caculate max squad index
        cardMap.Clear();
        cardSlots.Clear();
        cardBaseIdMap.Clear();
        CaculateUnlock(vo.unlockLevel);
        // Deck entries past the unlocked squads are overwritten with -1, so those slots become
        // null in cardSlots. With maxSquadIndex 1, size is 8 and entries 8 to 11 are cleared.
        int size = (maxSquadIndex + 1) * nSquadSize;
        for (int i = size, count = vo.deck.Length; i < count; i++) {
            vo.deck[i] = -1;
        }
        #endregion

        // Every owned card is indexed by gid, and a later card with the same gid replaces an
        // earlier one. Evolvable cards add 1 to their baseId count.
        for (int i = 0, count = vo.cards.Length; i < count; i++) {
            DeckItemVO card = vo.cards[i];
            cardMap[card.gid] = card;

            if (card.canEvolve) {
                AddBaseIdFlag(card.baseId, 1);
            }
        }

        // TryGetValue leaves card null for -1 or an unknown gid, so cardSlots keeps one entry per
        // deck position. Cards that are placed get parted = 1.
        for (int i = 0, count = vo.deck.Length; i < count; i++) {
            DeckItemVO card = null;
            cardMap.TryGetValue(vo.deck[i], out card);
            cardSlots.Add(card);
            if (card != null) {
                card.parted = 1;
            }
        }
    }
    #endregion deck

    #region buy deck profile
    public void BuyDeckProfile() {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CardService.addNewDeckArchivesSlots");
        DServerConnection.instance.Post<BaseVO>(
            "gateway.php",
            args,
            BuyDeckProfile_ComplteHandler, null
        );
    }

    public void BuyDeckProfile_ComplteHandler(BaseVO vo) {
        HDebug.Log("buy slot ok\n");
        // The local profile count goes up only on success, but the notification is sent in both
        // cases.
        if (vo.success) {
            deckProfile.nProfile ++;
        }
        SendNotification("command_buy_deck_profile_ok", vo);
    }
    #endregion

    /// <summary>
    /// Counts how many ascending unlock levels the player has reached and stops at the first one
    /// not reached. With levels {1, 10, 20} and player level 12, the count goes -1, 0, 1, then
    /// breaks at 20, giving maxSquadIndex 1. Any exception is swallowed, and the clamp below still
    /// keeps the index at least 0, so the first squad is always unlocked.
    /// </summary>
    private void CaculateUnlock(int[] levels) {
        try {
            maxSquadIndex = -1;
            int playerLevel = data.playerInfo.level;
            foreach (int unlockLevel in levels) {
                if (playerLevel >= unlockLevel) {
                    maxSquadIndex ++;
                }
                else {
                    break;
                }
            }
        }
        catch (Exception) {
        }
        maxSquadIndex = Mathf.Max(0, maxSquadIndex);
    }

    /// <summary>
    /// Replaces cardSlots with a saved profile's deck, turning ids missing from cardMap into null
    /// slots. A null deck is first set to 12 empty (-1) entries. If idx is out of range or the
    /// profile is missing, the exception is swallowed before cardSlots is cleared, so the current
    /// deck is kept.
    /// </summary>
    public void UseProfile(int idx) {
        try {
            DeckProfileOption opt = deckProfile.profile.options[idx];
            if (opt == null) return;

            if (opt.deck == null) {
                opt.deck = new int[] {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
            }
            int[] deck = opt.deck;

            cardSlots.Clear();
            for (int i = 0, n = deck.Length; i < n; i++) {
                DeckItemVO temp = null;
                cardMap.TryGetValue(deck[i], out temp);
                cardSlots.Add(temp);
            }
        }
        catch (Exception) {
        }
    }
    /// <summary>
    /// Writes the current slots back into a profile option as gids, with -1 for empty slots, and
    /// then stores the summary stats. It needs cardSlots to hold at least nTeamSize entries.
    /// Otherwise the indexing throws, the exception is swallowed, and the summary fields are left
    /// unchanged.
    /// </summary>
    public void UpdateProfile(int idx) {
        try {
            DeckProfileOption opt = deckProfile.profile.options[idx];
            if (opt == null) return;
            if (opt.deck == null) {
                opt.deck = new int[nTeamSize];
            }
            for (int i = 0; i < nTeamSize; i++) {
                int cardID = cardSlots[i] != null ? cardSlots[i].gid : -1;
                opt.deck[i] = cardID;
            }
            opt.rank = GetDeckRankByStar();
            opt.totalHP = GetSumByProperty("HP");
            opt.totalATK = GetSumByProperty("ATK");
            opt.totalCost = CaculateTotalCost();
            opt.heroImg = cardSlots[0] != null ? cardSlots[0].imgID : -1;
        }
        catch (Exception) {
        }
    }

    /// <summary>
    /// Returns true if any saved option's deck matches cardSlots position by position over all 12
    /// slots. An empty slot matches any stored id of 0 or less, and options with a null deck are
    /// skipped. Any exception gives false.
    /// </summary>
    public bool IsDeckSaved() {
        try {
            foreach (var opt in deckProfile.profile.options) {
                int i = 0;
                int[] deck = opt.deck;
                if (deck == null) continue;
                for (i = 0; i < nTeamSize; i++) {
                    DeckItemVO card = cardSlots[i];
                    if (card == null) {
                        if (deck[i] > 0) break;
                    }
                    else {
                        if (card.gid != deck[i]) break;
                    }
                }
                if (i == nTeamSize) return true;
            }
        }
        catch (Exception) {
        }

        return false;
    }
    public bool IsDeckEmpty() {
        foreach (var card in cardSlots) {
            if (card != null) return false;
        }

        return true;
    }

    #region card list from server

    /// <summary>
    /// These keep cardMap and the evolvable counts in step after an evolve, without reloading the
    /// whole card list.
    /// </summary>
    public void EvolveAddCard(DeckItemVO vo) {
        cardMap[vo.gid] = vo;
        if (vo.canEvolve) {
            AddBaseIdFlag(vo.baseId, 1);
        }
    }

    public void EvolveDelCard(DeckItemVO vo) {
        if (cardMap.ContainsKey(vo.gid)) {
            cardMap.Remove(vo.gid);
        }
        if (vo.canEvolve) {
            AddBaseIdFlag(vo.baseId, -1);
        }
    }

    #endregion cardList

    /// <summary>
    /// Unknown baseIds are only created for non-negative adjustments, so removing a card whose
    /// baseId has no entry does nothing.
    /// </summary>
    private void AddBaseIdFlag(int baseId, int addNum) {
        if (cardBaseIdMap.ContainsKey(baseId)) {
            cardBaseIdMap[baseId] += addNum;
        }
        else if (addNum >= 0) {
            cardBaseIdMap[baseId] = addNum;
        }
    }

    /// <summary>
    /// Returns the card of the given star with the highest cost. Ties keep the first one found, and
    /// the result is null if no card has that star.
    /// </summary>
    private DeckItemVO GetBestCardByStar(List<DeckItemVO> cards, int star) {
        int maxCost = -1;
        DeckItemVO bestCard = null;
        foreach (var card in cards) {
            if (card.star == star && card.cost > maxCost) {
                maxCost = card.cost;
                bestCard = card;
            }
        }

        return bestCard;
    }

    public static SkillVO GetSkill(int id) {
        SkillVO skillInfo = null;
        if (skillGds != null) {
            // Skill keys in skillGds are numeric strings, so the int id is converted before the
            // lookup.
            string _id = id.ToString();
            if (skillGds.ContainsKey(_id)) {
                skillInfo = skillGds[_id];
            }
        }
        return skillInfo;
    }

    /// <summary>
    /// Squad 1 covers slots 4 to 7, and the end is clamped to cardSlots.Count. Any prop other than
    /// "ATK" or "HP", and any index outside 0 to 2, gives 0.
    /// </summary>
    public int CaculateSquadProperty(int index, string prop = "ATK") {
        int num = 0;
        if (index < 0 || index >= nSquad) {
            return 0;
        }

        int from = nSquadSize * index;
        int to = nSquadSize + from;
        to = Mathf.Min(cardSlots.Count, to);
        for (int i = from; i < to; i++) {
            DeckItemVO card = cardSlots[i];
            if (card != null) {
                if (prop == "ATK") {
                    num += card.ATK;
                }
                else if (prop == "HP") {
                    num += card.HP;
                }
            }
        }
        return num;
    }

    public List<DeckItemVO> GetCardInSquad(int index) {
        List<DeckItemVO> list = new List<DeckItemVO>();
        if (index < 0 || index >= nSquad) {
            return list;
        }

        int from = nSquadSize * index;
        int to = nSquadSize + from;
        to = Mathf.Min(cardSlots.Count, to);
        for (int i = from; i < to; i++) {
            list.Add(cardSlots[i]);
        }
        return list;
    }

    public bool IsSquadLocked(int index) {
        return index > maxSquadIndex;
    }

    public int GetUnlockLevel(int idx) {
        if (data != null && data.unlockLevel != null && (data.unlockLevel.Length > idx)) {
            return data.unlockLevel[idx];
        }
        return 0;
    }

    /// <summary>
    /// Counts every owned card with this baseId, whether or not it is evolvable or placed in the
    /// deck.
    /// </summary>
    public int GetCardCountByBaseId(int baseId) {
        int count = 0;
        foreach (var kv in cardMap) {
            if (kv.Value.baseId == baseId) {
                count ++;
            }
        }
        return count;
    }
    
    /// <summary>
    /// Matches on id, not gid, and returns the first match in dictionary enumeration order.
    /// </summary>
    public DeckItemVO GetFirstCard(int cardId) {
        foreach (var kv in cardMap) {
            if (kv.Value.id == cardId) {
                return kv.Value;
            }
        }
        return null;
    }

    private bool IscardSlots (int cardId)
    {
        foreach (var item in cardSlots) {

            if(item != null && cardId == item.gid )
                return true;
          
        }
        return false;
    }

    /// <summary>
    /// Returns the owned cards not placed in any slot. Each card is checked with a linear scan of
    /// cardSlots.
    /// </summary>
    public List<DeckItemVO> GetCardInList() {
        List<DeckItemVO> list = new List<DeckItemVO>();
        foreach( var kv in cardMap) {
            if(!IscardSlots(kv.Key) ){
                list.Add(kv.Value);
            }
        }

        return list; 
    }

    public List<DeckItemVO> getCardAll()
    {
        List<DeckItemVO> list = new List<DeckItemVO>(cardMap.Values);
        return list;   
    }

    /// <summary>
    /// Returns the non-foil cards, other than vo itself, whose GDS entry has a FoilID above 0.
    /// </summary>
    public List<DeckItemVO> GetFoilCards(DeckItemVO vo) {
        List<DeckItemVO> list = new List<DeckItemVO>();
        foreach (var kv in cardMap) {
            if (vo != null && vo.gid == kv.Key) continue;
            if (kv.Value.IsFoil == false) {
                GDS_CardVO card = GDSProxy.Instance.gds_GetCard(kv.Value.id);
                if (card != null && card.FoilID > 0) {
                    list.Add(kv.Value);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// With vo given, returns the cards vo can be combined with under canCardSEvolve. Without vo,
    /// candidates must have a next evolve card in GDS and are then kept only if another candidate
    /// passes canCardSEvolve with them as the first argument. In both modes a baseId must have at
    /// least 2 evolvable cards.
    /// </summary>
    public List<DeckItemVO> GetEvolveCards(DeckItemVO vo) {
        List<DeckItemVO> list = new List<DeckItemVO>();
        DeckItemVO card;
        GDSProxy gdsProxy = Facade.RetrieveProxy("gds_proxy") as GDSProxy;
        foreach (var kv in cardMap) {
            card = kv.Value;
            if (card.canEvolve == false) continue;
            if (cardBaseIdMap.ContainsKey(card.baseId) == false || cardBaseIdMap[card.baseId] < 2) continue;

            if ((vo == null && gdsProxy.gds_GetNextEvolveCard(card.id.ToString()) != null)
                || (vo != null && canCardSEvolve(vo, card))
            ) {
                list.Add(card);
            }
        }
        if (vo == null) {
            List<DeckItemVO> temp = new List<DeckItemVO>();
            DeckItemVO card1;
            for (int i = 0; i < list.Count; i++) {
                card = list[i];
                for (int j = 0; j < list.Count; j++) {
                    if (i == j) continue;
                    card1 = list[j];
                    if (canCardSEvolve(card, card1)) {
                        temp.Add(card);
                        break;
                    }
                }
            }
            list = temp;
        }
        return list;
    }

    /// <summary>
    /// Two different cards pair only if they share a baseId and foil state and the first has an
    /// evolve level at least equal to the second's.
    /// </summary>
    private bool canCardSEvolve(DeckItemVO far, DeckItemVO mom) {
        return far.gid != mom.gid
            && far.baseId == mom.baseId
            && far.evolveLevel >= mom.evolveLevel
            && far.IsFoil == mom.IsFoil;
    }

    public List<ComboItemVO> CaculateSquadCombo(int index) {
        List<DeckItemVO> cards = GetCardInSquad(index);
        return CaculateCombos(cards);
    }

    /// <summary>
    /// For each skill whose trigger is "squadcombo" in any letter case, adds a combo when every
    /// base id in its switchSpecial list is present among the cards.
    /// </summary>
    public List<ComboItemVO> CaculateCombos(List<DeckItemVO> cards) {
        List<ComboItemVO> comboItemList = new List<ComboItemVO>();

        if (cards == null || skillGds == null) {
            return comboItemList;
        }

        SkillVO item;
        foreach (var kv in skillGds) {
            item = kv.Value;
            if (string.IsNullOrEmpty(item.whenTrigger) || item.whenTrigger.ToLower() != "squadcombo") {
                continue;
            }

            List<DeckItemVO> deckItemList = null;
            if (!string.IsNullOrEmpty(item.switchSpecial)) {
                deckItemList = CheckSpecialCards(cards, item.switchSpecial);
            }

            if (deckItemList != null) {
                AddToComboList(comboItemList, item, deckItemList);
                HDebug.Log(" ComboId = " + item.skillId + "\tcards= " + item.switchSpecial + "\n");
            }
        }

        return comboItemList;
    }

    private void AddToComboList(List<ComboItemVO> comboList, SkillVO skill, List<DeckItemVO> deckItemList) {
        if (deckItemList.Count > 0) {
            ComboItemVO combo = new ComboItemVO();
            combo.skill = skill.skillId;
            foreach (var card in deckItemList) {
                combo.cards.Add(card.gid);
                combo.deckItems.Add(card);
            }
            comboList.Add(combo);
        }
    }

    /// <summary>
    /// Splits a list such as "101,205" and, for each id, takes the first card with that baseId. It
    /// returns null unless every id matched. An entry that fails to parse becomes 0 through
    /// TryParse.
    /// </summary>
    private List<DeckItemVO> CheckSpecialCards(List<DeckItemVO> cards, string condition) {
        List<DeckItemVO> result = new List<DeckItemVO>();
        string[] cardArray = condition.Split(new char[]{','});
        foreach (var item in cardArray) {
            int cardId = -1;
            int.TryParse(item, out cardId);
            
            for (int i = 0, len = cards.Count; i < len; i++) {
                DeckItemVO card = cards[i];
                if (card != null && card.baseId == cardId) {
                    result.Add(card);
                    break;
                }
            }
        }

        return result.Count == cardArray.Length ? result : null;
    }

    /// <summary>
    /// Uses reflection on a public field of DeckItemVO. The field must hold an int, or the unboxing
    /// cast throws. The result is -1 when the field is missing or every slot is empty.
    /// </summary>
    public int GetMaxByProperty(string prop = "star") {
        int result = -1;
        FieldInfo field = typeof(DeckItemVO).GetField(prop);
        if (field != null) {
            for (int i = 0, len = cardSlots.Count; i < len; i++) {
                DeckItemVO card = cardSlots[i];
                if (card != null) {
                    result = Mathf.Max(result, (int)field.GetValue(card));
                }
            }
        }
        return result;
    }

    public int GetSumByProperty(string prop = "ATK") {
        int result = 0;
        FieldInfo field = typeof(DeckItemVO).GetField(prop);
        if (field != null) {
            for (int i = 0, len = cardSlots.Count; i < len; i++) {
                DeckItemVO card = cardSlots[i];
                if (card != null) {
                    int temp = (int)field.GetValue(card);
                    result += temp;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The condition has the form "value_minCount". For example, "1_3" with "clan" collects the ids
    /// of cards whose clan is 1 and returns them only if there are at least 3, otherwise an empty
    /// list. A condition without exactly one underscore gives an empty list.
    /// </summary>
    private List<int> GetCountByProperty(List<DeckItemVO> cards, string propertyName, string condition) {
        List<int> countList = new List<int>();
        string[] cond = condition.Split(new char[]{'_'});

        if (cond.Length != 2) {
            return countList;
        }

        int propVal = -1;
        int maxNum = 10000;
        int.TryParse(cond[0], out propVal);
        int.TryParse(cond[1], out maxNum);

        for (int i = 0, len = cards.Count; i < len; i++) {
            DeckItemVO card = cards[i];
            if (card == null) continue;
            int value = -2;
            if (propertyName == "clan") {
                value = card.clan;
            }
            else if (propertyName == "gender") {
                value = card.gender;
            }

            if (propVal == value) {
                countList.Add(card.id);
            }
        }

        if (countList.Count < maxNum) {
            countList.Clear();
        }
        return countList;
    }

    private int GetTeamSize() {
        return nSquadSize * (maxSquadIndex + 1);
    }

    //switchStar
    protected SkillVO GetTeamBuffWithCfg(string name, string cfg) {
        // Finds the first "Teambuff" skill whose named SkillVO field, converted to a string,
        // equals cfg exactly. The first match follows dictionary enumeration order. A missing
        // field or an empty cfg is logged and gives null.
        SkillVO skillVO = null;

        FieldInfo field = typeof(SkillVO).GetField(name);
        if (field != null && !string.IsNullOrEmpty(cfg)) {
            foreach (var kv in skillGds) {
                SkillVO item = kv.Value;
                string val = Convert.ToString(field.GetValue(item));
                if (string.Equals(cfg, val) && item.whenTrigger == "Teambuff") {
                    skillVO = item;
                    break;
                }
            }
        }
        else {
            HDebug.Log("incorrect: name=" + name + " cfg=" + cfg + "\n");
        }

        int skillId = (skillVO == null) ? -1 : skillVO.skillId;
        HDebug.Log("search GDS, item name=" + name + " and cfg=" + cfg + "   result: skillId=" + skillId + "\n");
        return skillVO;
    }

    /// <summary>
    /// Adds HP and ATK over the filled slots, plus 1000 for each evolve level above 1. The total is
    /// multiplied by 1 + 0.1 for each whole star of average above 2 and divided by 10000. For
    /// example, an average of 4 stars and a total of 50000 give 50000 * 1.2 / 10000 = 6, which is
    /// rank "b".
    /// </summary>
    public string GetDeckRankByStar() {
        //记录总战力，当算到最后一个卡牌后，判断平均星级在三星以上者，给予额外战力加成
        int total = 0;
        int star = 0;
        int nStar = 0;
        float ratio = 1.0f;
        foreach (var card in cardSlots) {
            if (card != null) {
                nStar ++;
                star += card.star;
                total += card.HP;
                total += card.ATK;
                if (card.evolveLevel > 1) {
                    total += ((card.evolveLevel - 1) * 1000);
                }
            }
        }
        if (nStar > 0) {
            // Integer division truncates the average, so an average of 3.9 counts as 3 and gives a
            // ratio of 1.1.
            int _star = star / nStar;
            if (_star > 2) {
                ratio += (0.1f * (_star - 2));
            }
        }

        int lv = (int)((total * ratio) / 10000);
        return GetRankByStar(lv);
    }

    /// <summary>
    /// Scans from the highest threshold down and returns the first rank whose threshold lv reaches.
    /// Anything below 1, including 0, falls back to "e".
    /// </summary>
    public string GetRankByStar(int lv) {
        string[] rank = {"e", "d", "c", "b", "a", "s", "ss", "sss"};
        int[] levels = {1,   2,   3,   5,   10,  15,  30,   40};

        for (int i = levels.Length - 1; i >= 0; i--) {
            if (lv >= levels[i]) return rank[i];
        }
        return rank[0];
    }

    /// <summary>
    /// Picks the value at the last index whose key threshold is reached, so kList is expected to be
    /// ascending. Key 7 with kList {1, 5, 10} picks vList[1]. It returns 0 if the lists differ in
    /// length or no threshold is reached.
    /// </summary>
    private int GetBestValue(int key, int[] kList, int[] vList) {
        int idx = -1;
        if (kList.Length != vList.Length)
            return 0;

        for (int i = 0; i < kList.Length; i++) {
            if (key >= kList[i]) {
                idx = i;
            }
        }

        return idx < 0 ? 0 : vList[idx];
    }

    /// <summary>
    /// These methods only find a buff when every unlocked squad is full. The config is the highest
    /// list value not above the deck minimum, such as "4_all" for a weakest card of 4 stars.
    /// </summary>
    public SkillVO CaculateSkillByStar() {
        int[] list = {2, 3, 4, 5, 6};
        string cfg = GetConfigByProp("star", list);
        return GetTeamBuffWithCfg("switchStar", cfg);
    }

    public SkillVO CaculateSkillByLevel() {
        int[] list = {2, 5, 10, 15, 20, 30, 40, 50, 60, 70};
        string cfg = GetConfigByProp("level", list);
        return GetTeamBuffWithCfg("switchCardLevel", cfg);
    }

    public SkillVO CaculateSkillByEvolveLevel() {
        int[] list = {2, 3, 4};
        string cfg = GetConfigByProp("evolveLevel", list);
        return GetTeamBuffWithCfg("switchEvolveLevel", cfg);
    }

    /// <summary>
    /// HP and ATK buffs use the deck total instead of a minimum. An HP sum of 60000 gives "50000",
    /// and a sum below the first step gives null and no buff.
    /// </summary>
    public SkillVO CaculateSkillByHp() {
        int[] list = {10000, 20000, 50000, 100000, 150000};
        string cfg = GetConfigBySum("HP", list);
        return GetTeamBuffWithCfg("switchHPNum", cfg);
    }

    public SkillVO CaculateSkillByATK() {
        int[] list = {3000, 6000, 15000, 30000, 45000};
        string cfg = GetConfigBySum("ATK", list);
        return GetTeamBuffWithCfg("switchATKNum", cfg);
    }

    /// <summary>
    /// The config is the number of full squads as a string, such as "2". With no full squad the cfg
    /// is null, which is logged and gives no buff.
    /// </summary>
    public SkillVO CaculateSkillByTeamFull() {
        int count = GetFullTeamNum();
        string cfg = (count >= 1) ? count.ToString() : null;
        return GetTeamBuffWithCfg("switchFull", cfg);
    }

    /// <summary>
    /// Walks the slots in groups of nSquadSize and counts groups whose cards all exist with an id
    /// above 0. Slots 0–3 full, 4–7 with a gap and 8–11 full give 2. A trailing partial group is
    /// ignored.
    /// </summary>
    public int GetFullTeamNum() {
        int nFullTeam = 0;
        int nCard = 0;
        for (int i = 0, count = cardSlots.Count; i < count; i++) {
            DeckItemVO card = cardSlots[i];
            if (card != null && card.id > 0) {
                nCard ++;
            }
            if ((i + 1) % nSquadSize == 0) {
                if (nCard == nSquadSize) {
                    nFullTeam ++;
                }
                nCard = 0;
            }
        }
        return nFullTeam;
    }

    //caculate card numbers, when all clans are same
    public SkillVO CaculateSkillByClan() {
        // The number of cards with the clan must equal the unlocked team size. With two squads
        // unlocked, 8 clan-1 cards give "1_all", and clan 1 is checked before clan 2.
        int teamSize = (maxSquadIndex + 1) * nSquadSize;

        int nTemp = cardSlots.FindAll( (obj) => {return obj != null && obj.clan == 1;} ).Count; //1:clan A
        HDebug.Log("nClan1=" + nTemp + " nTotal=" + teamSize + "\n");
        if (nTemp == teamSize) {
            return GetTeamBuffWithCfg("switchClan", "1_all");
        }

        nTemp = cardSlots.FindAll( (obj) => {return obj != null && obj.clan == 2;} ).Count; //2:clan B
        HDebug.Log("nClan2=" + nTemp + " nTotal=" + teamSize + "\n");
        if (nTemp == teamSize) {
            return GetTeamBuffWithCfg("switchClan", "2_all");
        }
        return null;
    }

    /// <summary>
    /// The total cost is reduced by 10 for each full squad. A cost sum of 120 with 2 full squads
    /// gives 100.
    /// </summary>
    public int CaculateTotalCost() {
        int sum = GetSumByProperty("cost");
        int num = GetFullTeamNum();
        HDebug.Log("nFullTeam = " + num + "\n");
        return sum - (num * 10);
    }

    private string GetConfigBySum(string name, int[] values) {
        int sum = GetSumByProperty(name);
        int i;
        for (i = values.Length - 1; i >= 0; i--) {
            if (sum >= values[i]) break;
        }

        return i < 0 ? null : values[i].ToString();
    }

    private string GetConfigByProp(string name, int[] values) {
        if (GetFullTeamNum() == (maxSquadIndex + 1)) {
            int min = GetMinByProp(name);
            for (int i = values.Length - 1; i >= 0; i--) {
                if (min >= values[i]) {
                    return values[i] + "_all";
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Returns 0 when the field is missing or every slot is empty, instead of leaving int.MaxValue.
    /// </summary>
    public int GetMinByProp(string prop) {
        int result = int.MaxValue;
        FieldInfo field = typeof(DeckItemVO).GetField(prop);
        if (field == null) {
            return 0;
        }
        foreach (var card in cardSlots) {
            if (card == null) continue;
            int temp = (int)field.GetValue(card);

            result = Mathf.Min(result, temp);
        }
        result = result == int.MaxValue ? 0 : result;
        return result;
    }

    /// <summary>
    /// Fetches a fresh player info from PlayerInfoProxy on each access.
    /// </summary>
    private PlayerInfo playerInfo {
        get {
            return PlayerInfoProxy.GetPlayerInfo();
        }
    }

    /// <summary>
    /// Builds cardComboList from skills whose trigger is exactly "Squadcombo". Each id in
    /// switchSpecial must parse with int.Parse, or a FormatException is thrown. The same
    /// ComboItemVO instance is shared by every card id it lists, and ids without a GDS deck item
    /// still get the combo.
    /// </summary>
    public static void GenerateCardComboList() {
        if (skillGds == null) return;
        cardComboList.Clear();
        GDSProxy gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
        foreach (var kv in skillGds) {
            SkillVO item = kv.Value;
            if (item.whenTrigger != "Squadcombo") continue;

            if (string.IsNullOrEmpty(item.switchSpecial)) continue;
            string[] cardArray = item.switchSpecial.Split(new char[]{','});
            if (cardArray == null || cardArray.Length == 0) continue;

            ComboItemVO comboItem = new ComboItemVO();
            comboItem.skill = item.skillId;
            comboItem.cards = new List<int>();

            foreach (var card in cardArray) {
                int cardID = int.Parse(card);
                comboItem.cards.Add(cardID);

                DeckItemVO deckItemVO = gds.gds_GetDeckItemVO(cardID);
                if (deckItemVO != null) comboItem.deckItems.Add(deckItemVO);

                if (!cardComboList.ContainsKey(cardID)) {
                    cardComboList.Add(cardID, new List<ComboItemVO>());
                }
                cardComboList[cardID].Add(comboItem);
            }
        }
    }

    /// <summary>
    /// Returns the shared list stored in cardComboList, not a copy, or null when the id has no
    /// combo.
    /// </summary>
    public static List<ComboItemVO> GetComboListByCardID(int cardID) {
        if (cardComboList.ContainsKey(cardID)) {
            return cardComboList[cardID];
        }
        return null;
    }

    /// <summary>
    /// Compares the argument against baseId, not gid, so any placed card of the same base counts as
    /// a duplicate.
    /// </summary>
    public bool IsDuplicated(int cardID) {
        foreach (var card in cardSlots) {
            if (card != null && card.baseId == cardID) {
                return true;
            }
        }
        return false;
    }

    public bool IsCardInPary(int gid) {
        foreach (DeckItemVO card in cardSlots) {
            if (card != null && card.gid == gid) {
                return true;
            }
        }
        return false;
    }
    
    bool testCollection = false;
    /// <summary>
    /// Both branches end in SetDeckAndCards and a "ShowCollection" notification. The test branch
    /// attaches a plain card response to generated collection data.
    /// </summary>
    public void GetCollection() {
        if (testCollection) {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("action", "CardService.getCards");
            DServerConnection.instance.Post<GetCardsVO>(
                "api/card/getcards.php",
                args,
                GetCollectionCompleteHandlerTest,
                null
            );
        } else {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("action", "GalleryService.getCollections");
            DServerConnection.instance.Post<CollectionListVO>(
                "api/gallery/getCollections.php",
                args,
                GetCollectionCompleteHandler,
                null
            );
        }
        
    }
    
    private void GetCollectionCompleteHandlerTest(GetCardsVO vo) {
        CollectionListVO collection = new CollectionListVO();
        collection.GenerateTestData();
        
        collection.cardsinfo = vo;
        collection.FixData();
        SetDeckAndCards(collection.cardsinfo);
        
        SendNotification("ShowCollection", collection);
    }
    
    private void GetCollectionCompleteHandler(CollectionListVO vo) {
        vo.FixData();
        SetDeckAndCards(vo.cardsinfo);
        
        SendNotification("ShowCollection", vo);
    }
    
    /// <summary>
    /// Set by ClaimCollection and read by its completion handler. It is sent as the third entry of
    /// the animation payload, after two nulls.
    /// </summary>
    DeckItemVO collectionReward;
    public void ClaimCollection(CollectionClaimVO vo) {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GalleryService.claimTarget");
        args.Add("collectionId", vo.collectionId.ToString());
        args.Add("card", JsonWriter.Serialize(vo.card));
        collectionReward = vo.reward;
        DServerConnection.instance.Post<BaseVO>(
            "api/gallery/claimTarget.php",
            args,
            ClaimCollectionComplete,
            null
        );
    }
    
    public void ClaimCollectionComplete(BaseVO vo) {
        if (vo.success == true) {
            SendNotification("module_upgrade_card_anim", new DeckItemVO[3]{null, null, collectionReward});
        }
    }

    /// <summary>
    /// True when the number of full squads equals the number of unlocked squads.
    /// </summary>
    public bool IsFull() {
        return GetFullTeamNum() == (maxSquadIndex + 1);
    }
}
