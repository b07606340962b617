/*
 * A sound channel whose mute state SoundChannelVO carries. No code names a channel yet, so it has
 * no members.
 */
public enum SoundChannel
{
}
