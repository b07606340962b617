/*
 * Posts mini game requests for the game whose id is in the static miniGameID and forwards each
 * reply as a notification. Get loads the game state, Play sends the chosen position, and Keep and
 * Discard settle the reward. None of the handlers check the reply's success flag; each reply goes
 * to the views as received.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "MiniGameProxy";

    //This is for repl code only which will do all of the functions through repl
    public const bool MINIGAME_SERVICE_POST = true;


    /// <summary>
    /// Shared by all instances. While it is 0 or below, every request method returns without
    /// posting anything.
    /// </summary>
    public static int miniGameID = 0;

    public MiniGameProxy() : base(NAME)
	{
		
	}
	#region call Server
    
    public void GetMiniGame()
    {
        if (miniGameID <= 0)
            return;

        Dictionary<string, string> vars = new Dictionary<string, string>();
        vars.Add("action", "MiniGameService.getMiniGame");
        vars.Add("gameId", miniGameID.ToString());
        DServerConnection.instance.Post<MiniGameVO>("api/minigame/getminigame.php", vars, GetMiniGameHandler, null);
    }

    
    private void GetMiniGameHandler(MiniGameVO vo) 
    {
        // The reply is forwarded as module_minigame whether or not it succeeded.
        Facade.SendNotification("module_minigame", vo);
	}
    

    public void PlayMiniGame( int sel )
    {
        if (miniGameID <= 0)
            return;

        Dictionary<string, string> vars = new Dictionary<string, string>();
        vars.Add("action", "MiniGameService.playMiniGame");
        // sel is sent as the chosen position, together with the current game id.
        vars.Add("position", sel.ToString());
        vars.Add("gameId", miniGameID.ToString());
        DServerConnection.instance.Post<MiniGameVO>("api/minigame/playminigame.php", vars, PlayMiniGameHandler, null);
    }

    private void PlayMiniGameHandler(MiniGameVO vo)
    {
        Facade.SendNotification("minigame_play", vo);
    }

    /// <summary>
    /// Posts keepReward for the current game; the reply goes out as minigame_receive_reward.
    /// </summary>
    public void KeepReward()
    {
        if (miniGameID <= 0)
            return;

        Dictionary<string, string> vars = new Dictionary<string, string>();
        vars.Add("action", "MiniGameService.keepReward");
        vars.Add("gameId", miniGameID.ToString());
        DServerConnection.instance.Post<MiniGameVO>("api/minigame/keepreward.php", vars, KeepRewardHandler, null);
    }

    private void KeepRewardHandler(MiniGameVO vo)
    {
        Facade.SendNotification("minigame_receive_reward", vo);

    }

    public void DiscardReward()
    {
        if (miniGameID <= 0)
            return;

        Dictionary<string, string> vars = new Dictionary<string, string>();
        // Discarding posts the dismissReward action, and its reply is announced as
        // minigame_receive_seed.
        vars.Add("action", "MiniGameService.dismissReward");
        vars.Add("gameId", miniGameID.ToString());
        DServerConnection.instance.Post<MiniGameVO>("api/minigame/dismissreward.php", vars, DiscardRewardHandler, null);
        

    }

    private void DiscardRewardHandler(MiniGameVO vo)
    {
        Facade.SendNotification("minigame_receive_seed", vo);
        
    }
    #endregion
}
