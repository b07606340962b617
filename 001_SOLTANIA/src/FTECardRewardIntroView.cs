/*
 * Shows one card, fetched by a fixed ID from GDSProxy in Start, as a child of CardRoot. Release
 * hides the view and then raises ResourceReleaseHandle with this game object as sender.
 * OnCardClick sends the card detail notification, but only once a card has been set.
 */
using UnityEngine;
using System;

public class FTECardRewardIntroView : MonoBehaviour {
	
	public CardSimple CardPrefab;
	public FTECardRewardIntroViewTrigger ContinueButton;
	public GameObject CardRoot;
	
	private CardSimple Card;
	private DeckItemVO CardVO;
	
	public event EventHandler<SimpleEventArgs> ResourceReleaseHandle;

	// Use this for initialization
	void Awake() {
	
	}

	// Extracts the actual card to be shown
	void Start() {
		DeckItemVO vo = GDSProxy.Instance.gds_GetDeckItemVO(92);
		SetCard(vo);
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	/// <summary>
	/// The card is instantiated only on the first call. Later calls reuse it and replace its
	/// content, so CardVO always matches what Card shows.
	/// </summary>
	private void SetCard(DeckItemVO vo)
	{
		if(Card == null)
		{
			Card = Instantiate(CardPrefab) as CardSimple;
			Card.transform.parent = CardRoot.transform;
			Card.transform.localPosition = new Vector3(0,0,-1);
			Card.transform.localScale = Vector3.one;
		}
		
		Card.SetContent(vo);
		CardVO = vo;
	}
	
	private void OnCardClick(object obj, EventArgs arg)
	{
		if(Card != null && CardVO != null)
		{
			ApplicationFacade.Instance.SendNotification("module_card_detail", CardVO);
		}
	}
	
	// Releases the resources
	public void Release()
	{
		// The view is deactivated before listeners are told, so they see it already hidden.
		gameObject.SetActive(false);
		if(ResourceReleaseHandle != null)
			ResourceReleaseHandle(gameObject, null);
	}
}
