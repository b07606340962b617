/*
 * Card collection payload: owned cards, skill data, deck ids with totals, deck profile, slot
 * unlock levels and combo lists. profileObj starts as an empty DeckProfileVO.
 */
using System.Collections.Generic;

public class GetCardsVO : BaseVO
{
    public bool mockingjay;
    public DeckItemVO[] cards;
    public List<SkillVO> skillGDS = null;
    public int[] deck;
    public int totalATK;
    public int totalHP;
    public int totalCost;
    public DeckProfileVO profileObj = new DeckProfileVO();
    public int[] unlockLevel; //格子解锁等级
    public DebugComboItemVO[] globalCombo; //全局COMBO
    public DebugComboItemVO[][] teamCombo; //各国COMBO

    public bool ReceiveMockingJay { get { return mockingjay; } }
}
