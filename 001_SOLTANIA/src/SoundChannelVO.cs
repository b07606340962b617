/// <summary>
/// Pairs a SoundChannel with its muted flag, both set at construction.
/// </summary>
public class SoundChannelVO
{
	public SoundChannelVO(SoundChannel channel, bool muted)
	{
		Channel = channel;
		Muted = muted;
	}

	public SoundChannel Channel;
	public bool Muted;
}
