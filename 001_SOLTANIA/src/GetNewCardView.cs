/*
 * Plays the chest-opening reveal of one card. OnEnable loads the effect textures and starts
 * BeginAnim, which rewinds the tweens and the card, waits half a second and opens the chest.
 * OnLight, OnFullLight and OnCardSpinEnd are public and are not called in this file. The end of
 * the spin turns the collider back on so a tap can reach OnClick. The onClick, onChestOpen and
 * onCardOut events are invoked directly, so each needs a subscriber before it is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetNewCardView : MonoBehaviour
{
    public Card cardPrefab;
    public Card card;
    public GameObject cardHolder;
    public EXT_UITexture bg;
    public EXT_UITexture box_up;
    public EXT_UITexture box_down;
    public EXT_UITexture box_light;
    public EXT_UITexture box_light_big;
    public TweenPosition box;
    public TweenColor boxLight0;
    public TweenScale boxLight1;
    public TweenScale boxLight2;
    public TweenScale cardScale;
    public TweenRotation cardRotate;
    public DUILocalize tip;

    public event Action onClick;
    public event Action onChestOpen;
    public event Action onCardOut;

    /// <summary>
    /// Creates the card once, under cardHolder at its origin. SetContent reuses that card for every
    /// record.
    /// </summary>
    public void  Awake()
    {
    	card = GameObject.Instantiate(cardPrefab)as Card;
    	card.transform.parent = cardHolder.transform;
    	card.transform.localPosition = Vector3.zero;
    	card.transform.localScale = Vector3.one;
	}
    
    public void SetContent(DeckItemVO cardVO)
    {
        card.SetContent(cardVO, null, false, false);
    }

    public void OnEnable()
    {
    	bg.setTexturePath("Effect/box_bg", false);
    	box_up.setTexturePath("Effect/box_up", false);
    	box_down.setTexturePath("Effect/box_down", false);
    	box_light.setTexturePath("Effect/box_light", false);
    	box_light_big.setTexturePath("Effect/box_light_big", false);
    	
    	StartCoroutine(BeginAnim());
    }
    
    /// <summary>
    /// Unloads the textures loaded in OnEnable and stops BeginAnim if it is still waiting.
    /// </summary>
    public void OnDisable()
   	{
   		TextureHelper.UnloadTexture(bg);
   		TextureHelper.UnloadTexture(box_up);
    	TextureHelper.UnloadTexture(box_down);
    	TextureHelper.UnloadTexture(box_light);
    	TextureHelper.UnloadTexture(box_light_big);
   		
   		StopAllCoroutines();
   	}
   	
    public virtual void OpenBox()
    {
    	box.Play(true);
    	boxLight0.Play(true);
    	onChestOpen();
    }
    
    public void OnLight()
    {
        boxLight1.Play(true);
        boxLight1.gameObject.SetActive(true);
        SpinOutCard();
    }

    public void OnFullLight()
    {
        boxLight2.Play(true);
    }

    /// <summary>
    /// Hides and rewinds the card before notifying, so the mediator's next SpinOutCard starts from
    /// the beginning of the tweens.
    /// </summary>
    void OnClick()
    {
        ResetCard();
        onClick();
    }
    
    /// <summary>
    /// Turns taps off while the box and lights are rewound. boxLight1 is also hidden until OnLight
    /// shows it.
    /// </summary>
    public IEnumerator BeginAnim()
    {
        collider.enabled = false;
        box.ResetToBegin();
        box.enabled = false;
        boxLight0.ResetToBegin();
        boxLight1.ResetToBegin();
        boxLight1.enabled = false;
        boxLight1.gameObject.SetActive(false);
        boxLight2.ResetToBegin();
        boxLight2.enabled = false;
        ResetCard();

        yield return new WaitForSeconds(0.5f);
        OpenBox();
    }

    public void ResetCard()
    {
        cardScale.gameObject.SetActive(false);
        cardScale.ResetToBegin();
        cardRotate.ResetToBegin();
    }

    public void SpinOutCard()
    {
        // Taps stay off from the start of the spin until OnCardSpinEnd turns the collider back on,
        // so a tap cannot skip ahead mid-spin.
        collider.enabled = false;
        cardScale.gameObject.SetActive(true);
        cardScale.Play(true);
        cardRotate.Play(true);
        onCardOut();
    }

    public void OnCardSpinEnd()
    {
        collider.enabled = true;
    }
}
