/*
 * Holds secretary speech entries keyed by string and turns them into one tip text per call.
 * Assigning gds splits the entries into tip and story lists by type and clears any pending story
 * tip. ProcessEvent selects a story entry by trigger, and once one is set GetTips returns its text
 * on every call until gds is assigned again; otherwise GetTips draws a tip at random, weighted by
 * priority, among those the player's level unlocks.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class SecretaryProxy : Proxy
{  
    public new const string NAME = "Secretary";

    public const int TYPE_TIPS = 1;
    public const int TYPE_STORY = 2;

    public const string EVENT_QUEST = "quest:";

    Dictionary<string,SecretarySpeechVO >gds_dict = new Dictionary< string, SecretarySpeechVO >();

    List<SecretarySpeechVO>  gds_tips = new List <SecretarySpeechVO >();
    List <SecretarySpeechVO> gds_story = new List <SecretarySpeechVO >();

    string storyTipID = string.Empty;

	public SecretaryProxy() : base(NAME){}

    public Dictionary<string,SecretarySpeechVO> gds
    {
        get { return gds_dict; }
        set { 
            gds_dict = value; 
            gds_tips.Clear();
            gds_story.Clear();
            storyTipID = string.Empty;

            foreach( KeyValuePair<string, SecretarySpeechVO> kv in gds_dict )
            {
                if( kv.Value.type == TYPE_TIPS )
                    gds_tips.Add( kv.Value );

                if( kv.Value.type == TYPE_STORY )
                    gds_story.Add( kv.Value );
            }
        }
    }

    public void	ProcessEvent(string strEvent)   
    {
        foreach( SecretarySpeechVO vo in gds_story )
        {
            // When several story entries share a trigger, the last one in list order wins.
            if( vo.trigger == strEvent )
                storyTipID = vo.id.ToString();
        }
    }

    public string GetTips()
    {
        if( !string.IsNullOrEmpty( storyTipID ) )
            return DataStr.getString( "tips." + storyTipID );

        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();

        int totalweight = 0;
        foreach( SecretarySpeechVO vo in gds_tips )
        {
            if( info.level >= vo.level )
                totalweight += vo.priority;
        }

        // Range with int bounds excludes the upper bound, so with weights 3 and 1 (total 4) r is 0
        // to 3: r of 0, 1 or 2 selects the first tip and 3 the second.
        int r = UnityEngine.Random.Range( 0, totalweight );
        foreach( SecretarySpeechVO vo in gds_tips )
        {
            // This skip must match the level filter used for the total, or r could outrun the
            // summed weights.
            if( info.level < vo.level )
                continue;
 
            r -= vo.priority;
            if( r < 0 )
                return DataStr.getString( "tips." + vo.id );
        }
        return string.Empty;
    }
}
