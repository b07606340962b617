using UnityEngine;

public class CardBorder : MonoBehaviour {
	public virtual void UpdateBorder(DeckItemVO vo, Card.CardSizeT cardSize)
	{
		
	}
}
