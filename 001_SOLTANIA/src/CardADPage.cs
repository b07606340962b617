/*
 * A GetNewCardView whose OpenBox only triggers OnLight.
 */
using UnityEngine;


public class CardADPage : GetNewCardView {
    public CardADPage() {
    }

    public override void OpenBox()
    {
        OnLight();
    }
}
