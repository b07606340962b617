/*
 * Defines a game-service component that does nothing by default: its virtual methods report no
 * sign-in and ignore every request until a subclass overrides them. Results reach listeners
 * through three events, which subclasses raise through the protected Callback methods.
 */
using UnityEngine;

public class GameCenterBase : MonoBehaviour
{
    public delegate void onlineStatusDelegate(string gamecenterId, bool isOnline);

    public delegate void responseAchievmentDelegate(string achievmentId, int percent);

    public delegate void responseScoreDelegate(string categoryId, int score);

    public event onlineStatusDelegate onlineStatusHandler;
    public event responseAchievmentDelegate responseAchievmentHandler;
    public event responseScoreDelegate responseScoreHandler;

    public virtual bool IsAuthenticated()
    {
        // Reports the player as not signed in unless a subclass overrides this.
        return false;
    }

    public virtual void Authenticate()
    {
    }

    public virtual void ShowGamecenter()
    {
    }

    public virtual void ShowAchievement()
    {
    }

    public virtual void ShowLeaderboard()
    {
    }

    public virtual void UpdateScore(long score, string categoryID)
    {
    }

    public virtual void UpdateAchievment(string achievmentId, int percent)
    {
    }

    protected void CallbackOnlineStatus(string playerId, bool isOnline)
    {
        // Raising an event that has no subscriber throws NullReferenceException, so listeners must
        // subscribe before a subclass reports results through any Callback method.
        onlineStatusHandler(playerId, isOnline);
    }

    protected void CallbackOnResponseAchievment(string achievmentId, int percent)
    {
        responseAchievmentHandler(achievmentId, percent);
    }

    protected void CallbackOnResponseScore(string categroyId, int score)
    {
        responseScoreHandler(categroyId, score);
    }
}
