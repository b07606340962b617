/*
 * Bundles a fight room's rivals, small arena, might pool and ratings; FixData passes the fix on to
 * the arena when one is present.
 */
using UnityEngine;

public class FightingRoomVO : BaseVO
{
	public ArenaRivalItemVO[] rivals;
	public SmallArenaVO smallArena;   
    public MightPool mightPool;
    public int elo;
    public int mmr;
    public FightingRoomVO()
	{
	}
    public void FixData()
    {
        if (smallArena != null)
        {
            smallArena.FixData();
        }
    }
}
