/*
 * A deck-list entry that builds its own 0.6-scale Card child on Awake, redraws it from data
 * whenever it is enabled, and passes UIClicker events to the nearest parent CardPicker. bFirst
 * limits the drag-out decision to the first dragging event of a gesture. The drag-over event
 * resets bFirst and ends any drag-out.
 */
using UnityEngine;

public class CardListItem : SortingCard
{
	public bool				bEnableDrag;
	public UIDragPanelContents	iDrag;
	private CardPicker		picker;
	private Card 			card;
	private bool				bFirst = true;
	public Card				cardPrefab;
	
	private void Awake()
	{
		card = Instantiate( cardPrefab ) as Card;
		card.transform.parent = transform;
		card.transform.localPosition = new Vector3( 0, 0, -1.0f );
		card.transform.localScale = new Vector3( 0.6f, 0.6f, 1.0f );
	}
	
	private void Start()
	{
		UIClicker clicker = GetComponent<UIClicker>();
		if( clicker != null )
		{
			clicker.singleClickHandler += OnSingleClickProcess;
			clicker.doubleClickHandler += OnDoubleClickProcess;
			clicker.draggingHandler	   += OnDraggingProcess;
			clicker.dragOverHandler	   += OnDragOverProcess;
		}
		picker = NGUITools.FindInParents<CardPicker>( gameObject );
	}
	
	public void SetContent( DeckItemVO vo )
	{
		data = vo;
	}
	
	/// <summary>
	/// SetContent only stores data, so the card shows new data after the item is next enabled.
	/// </summary>
	private void OnEnable()
	{
		if( data != null )
			card.SetContent( data, null, false, false );
	}
	
	public void OnSingleClickProcess( object sender, System.EventArgs args )
	{
		HDebug.Log( "card is single clicked\n" );
		if( picker != null ) {
			picker.OnCardClick( this );
		}
	}
	
	public void OnDoubleClickProcess( object sender, SimpleEventArgs args )
	{
		HDebug.Log( "double click\n" );
	}
	
	public void OnDraggingProcess( object sender, SimpleEventArgs args )
	{
		if( bFirst )
		{
			bFirst = false;
			Vector2 offset = (Vector2)args.data;	
			// Only a mostly upward first offset starts a drag-out, so (3, 10) does and (10, 3)
			// does not. A drag-out switches list scrolling off, dims the source card to 0.4 alpha
			// and hands a collider-less copy to KbUICursor.
			if( offset.y > Mathf.Abs( offset.x ) )
			{
				iDrag.enabled = false;
				CardListItem item = Instantiate( this ) as CardListItem;
				item.collider.enabled = false;
				card.SetAlpha( 0.4f );
				KbUICursor.SetCursor( item.gameObject );
				item.card.SetContent( data, null, false, false );
				picker.OnCardDragStart( this );				
			}			
		}
	}	
	
	private void OnDragOverProcess( object sender, SimpleEventArgs args )
	{
		bFirst = true;
		Vector2 offset = (Vector2)args.data;
		card.SetAlpha( 1.0f );	
		KbUICursor.ClearCursor();
		// iDrag is disabled only by a drag-out, so this branch reports the drop once per drag-out
		// and releases the panel's press.
		if( iDrag.enabled == false ) {
			iDrag.enabled = true;
			if( iDrag.draggablePanel != null ) {
				iDrag.draggablePanel.Press( false );
			}
			
			if( picker != null ) {
				DragOut( offset );
			}
		}
	}
	
	private void DragOut( Vector2 offset )
	{
		picker.OnCardDragDrop( this );	
	}
}
