/*
 * Payload with a 64-bit time, chat info and a has-reward flag.
 */
using System;

public class UP_SEEDVO : BaseVO
{
    public Int64 time;
    public ChatInfoVO chatInfo;
    public bool hasReward;
}
