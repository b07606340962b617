
/*
 * Displays two cards side by side for an FTE step. On Start, a small card prefab and a big card
 * prefab are each instantiated under their holder with identity local position, scale and
 * rotation. Each card is then filled with GDSProxy deck item data for a fixed id, and the big one
 * is the foil card.
 */
using UnityEngine;

public class CardFoilFTEView : MonoBehaviour {
    const int NORMAL_CARD_ID = 7;
    const int FOIL_CARD_ID = 70003;

    public Card cardPrefab;
    public Card bigcardPrefab;

    public Card card;
    public Card foilCard;

    public GameObject normalCardHolder;
    public GameObject foilCardHolder;

    void Start() {
        card = Instantiate(cardPrefab) as Card;
        card.transform.parent = normalCardHolder.transform;
        card.transform.localPosition = Vector3.zero;
        card.transform.localScale = Vector3.one;
        card.transform.localRotation = Quaternion.identity;
        card.SetContent(GDSProxy.Instance.gds_GetDeckItemVO(NORMAL_CARD_ID));

        foilCard = Instantiate(bigcardPrefab) as Card;
        foilCard.transform.parent = foilCardHolder.transform;
        foilCard.transform.localPosition = Vector3.zero;
        foilCard.transform.localScale = Vector3.one;
        foilCard.transform.localRotation = Quaternion.identity;
        foilCard.SetContent(GDSProxy.Instance.gds_GetDeckItemVO(FOIL_CARD_ID));
    }
}
