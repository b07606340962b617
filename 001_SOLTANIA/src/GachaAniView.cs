using System;
using UnityEngine;

public class GachaAniView : MonoBehaviour
{
	public Card card;
	public UITexture bg;

	public event EventHandler<EventArgs> clickHandler;
	public GachaAniView()
	{
	}

	void Awake()
	{

	}

	void OnEnable()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	// Use this for initialization
	void Start()
	{

	}

	public void SetContent(string cardID)
	{
		card.BigCardId = cardID;
	}

	void OnClick()
	{
		clickHandler(this, new EventArgs());
	}
}
