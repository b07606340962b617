/*
 * Checks combo calculation for debugging. It takes a GetCardsVO, computes combos on the client
 * with DeckProxy.CaculateCombos for the whole deck and for three teams, and logs them next to the
 * combos the server returned. SetData must run first, because both test methods read the data,
 * deck and team lists it fills.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class TestDeckProxyCommand : SimpleCommand
{
    private GetCardsVO data = null;
    private List<DeckItemVO> deck = new List<DeckItemVO>();
    /// <summary>
    /// Three teams of up to four cards each, filled from the first twelve deck positions.
    /// </summary>
    private List<DeckItemVO>[] teams = new List<DeckItemVO>[]
                                        {
                                            new List<DeckItemVO>(),
                                            new List<DeckItemVO>(),
                                            new List<DeckItemVO>()
                                        };

    private Dictionary<int, DeckItemVO> cardMap = new Dictionary<int, DeckItemVO>();

    public TestDeckProxyCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        GetCardsVO vo = notification.Body as GetCardsVO;
        SetData(vo);

        TestGlobal();

        TestTeam();
    }

    private void TestGlobal()
    {
        HDebug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx  test GLOBAL below  xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx\n");

        DeckProxy deckProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
        List<ComboItemVO> clientCombos = deckProxy.CaculateCombos(deck);

        DumpClientCombos(clientCombos);
        DumpServerCombos(data.globalCombo);
    }

    private void TestTeam()
    {
        DeckProxy deckProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;

        for(int i=0;i<3;i++)
        {
            HDebug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx  test TEAM below  xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx\n");

            List<ComboItemVO> clientCombos = deckProxy.CaculateCombos(teams[i]);

            DumpClientCombos(clientCombos);

            // Server team combos are logged only when the array exists and has an entry for this
            // team index.
            if (data.teamCombo != null && i < data.teamCombo.Length)
            {
                DumpServerCombos(data.teamCombo[i]);
            }
        }
    }

    private void DumpClientCombos(List<ComboItemVO> comboList)
    {
        HDebug.Log("================= client =====================\n");
        foreach (ComboItemVO itemVo in comboList)
        {
            // Builds text such as "[3,7,]", with a comma after every id, including the last.
            string cards = "[";
            foreach (int card in itemVo.cards)
            {
                cards += card + ",";
            }
            cards += "]";

            HDebug.Log("client caculate:     skill id = " + itemVo.skill + "      cards = " + cards.ToString() + "\n");
        }
    }

    private void DumpServerCombos(DebugComboItemVO [] serverCombos)
    {
        HDebug.Log("================= server =====================\n");
        foreach (DebugComboItemVO comboVo in serverCombos)
        {
            int [] list = comboVo.cards;
            string cards = "[";
            foreach (int card in list)
            {
                cards += card + ",";
            }
            cards += "]";

            HDebug.Log("server response:   skill id = " + comboVo.skill + "      cards = " + cards.ToString() + "\n");
        }
    }

    private void SetData(GetCardsVO vo)
    {
        data = vo;

        int _totalCard = vo.cards.Length;
        for(int i=0;i<_totalCard;i++)
        {
            DeckItemVO card = vo.cards[i];
            // Indexer assignment means a repeated card id keeps the last card seen.
            cardMap[card.id] = card;
        }

        int _totalDeck = vo.deck.Length;

        for (int i = 0; i < _totalDeck; i++)
        {
            int id = vo.deck[i];
            DeckItemVO _card = null;
            // An unknown id leaves _card null, and that null is still added to the deck and,
            // within the first twelve positions, to a team.
            cardMap.TryGetValue(id, out _card);
            deck.Add(_card);
            
            // Positions 0-3 go to team 0, 4-7 to team 1 and 8-11 to team 2 via i / 4; for example,
            // position 9 gives 9 / 4 = 2. Positions of 12 or more appear only in the global deck.
            if (i < 12)
            {
                teams[i / 4].Add(_card);
            }
        }
    }
}
