/*
 * Collects analytics payloads in a list, and the two-argument constructor seeds it with a from/to
 * module pair. ClickCardBIEvent records one card click, storing its flags as 0 or 1.
 */
using System.Collections.Generic;

public class BIEventVO
{
    public List<object> datas = new List<object>();

    public BIEventVO()
    {
    }

    public BIEventVO(string fromModule, string toModule)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("from", fromModule);
        data.Add("to", toModule);
        AddData(data);
    }

    public void AddData(object data)
    {
        datas.Add(data);
    }
}

public class ClickCardBIEvent
{
    public int cardId;
    public int isNew;
    public int isLocked;
    public int isDetail;
    public int count;
    public ClickCardBIEvent(int cardId, bool isDetail, bool isNew, bool isLocked)
    {
        this.cardId = cardId;
        this.isDetail = isDetail ? 1 : 0;
        this.isNew = isNew ? 1 : 0;
        this.isLocked = isLocked ? 1 : 0;
    }

    /// <summary>
    /// count is left out of the comparison, so clicks that differ only in count are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is ClickCardBIEvent))
        {
            return false;
        }
        var other = obj as ClickCardBIEvent;
        return this.cardId == other.cardId && this.isNew == other.isNew && this.isDetail == other.isDetail && this.isLocked == other.isLocked;
    }

    public override int GetHashCode()
    {
        // Packs the flags into the low three bits: card 5, new, unlocked, detail gives 40|4|1 =
        // 45. Equal objects always share a hash, because count is excluded here as well.
        return cardId << 3 | isNew << 2 | isLocked << 1 | isDetail;
    }
}
