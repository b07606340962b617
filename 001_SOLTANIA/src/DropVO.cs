/*
 * Drop contents: card and boss lists, a string-keyed item count dictionary, AP, BP, friend points
 * and a talk record.
 */
using System.Collections.Generic;

public class DropVO
{
    public DeckItemVO[] cardList;   //成功才有
    public BossItemVO[] bossList; //获取boss卡牌
    public Dictionary<string, int> itemList;     //目前有体力药(参照ItemConst)
    public int AP;
    public int BP;
    public int friendPoint;         //目前无用
    public TalkVO talk;
}
