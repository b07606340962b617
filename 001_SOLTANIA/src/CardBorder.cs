/*
 * UpdateBorder sets the frame texture and records which clan it was drawn for.
 */
using UnityEngine;

public class CardBorder : MonoBehaviour {

	public UITexture ut_border;

	/// <summary>
	/// Holds -1 until the first UpdateBorder call.
	/// </summary>
	private	int		mClan	= -1;

	public virtual void UpdateBorder( DeckItemVO vo, Card.CardSizeT cardSize )
	{
		// Only borderType 1 selects the special frame.
		TextureHelper.SetTexture( ut_border, TextureManager.Instance.GetCardBorder_195( vo.clan, vo.borderType == 1 ) );
		mClan = vo.clan;
	}

}
