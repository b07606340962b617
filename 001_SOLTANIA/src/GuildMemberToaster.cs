/*
 * Only holds alpha and position tweeners; Start and Update are empty.
 */
using UnityEngine;

public class GuildMemberToaster: MonoBehaviour
{
	public TweenAlpha	alphaTweener;
	public TweenPosition posTweener;
	
	void Start ()
	{}

	void Update ()
	{}
}
