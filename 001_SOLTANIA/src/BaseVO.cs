/*
 * Response envelope shared by server replies: subclasses such as BossListVO add their payload
 * fields, and the two merge hooks do nothing unless overridden.
 */
using System;

public class BaseVO
{
	public string action;
	public PlayerInfo playerInfo;
	public ChatInfoVO chatInfo;
	public bool success;
	public double requsettime;
	public int code;
	public string message;
	public ServerTipMsg[] tip;
	public TrackVO track;
	public ExtraVO extra;
	public OTAPreLoadVO images;
	public ItemVO[] items_new;
	public int costGems;
    public ELogicCode logicCode;
	
	/// <summary>
	/// NonSerialized keeps this field out of serializers that honor that attribute.
	/// </summary>
	[NonSerialized]
	public GoogleEventVO[] googleEvents;
	
	public virtual void mergeDataFrom(object d) {}
	public virtual void mergeSelfData() {}
	
	/// <summary>
	/// True only when code equals 2002; every other code reads as not in maintenance.
	/// </summary>
	public bool isMaintainance {
		get {
			return code == 2002;
		}
	}
}
