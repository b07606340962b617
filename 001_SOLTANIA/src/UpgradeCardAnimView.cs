/*
 * Shows the card-upgrade animation. Three card slots are built once in Awake. SetContent fills
 * them and starts loading the effect bundle, and each enable replays the tween stages through
 * BeginAnim. When either of the first two entries is set, the light and the stage1 and stage2
 * tweens play before stage3; otherwise those slots are hidden and stage3 plays at once. Disabling
 * unloads the textures, stops the coroutine and hides the effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeCardAnimView : MonoBehaviour {

	public UIAnimTexture anim;

	public EXT_UITexture bg;
	public EXT_UITexture light1;
	public EXT_UITexture light2;
	public EXT_UITexture light3;

	public UITweener lightAnim;

	public UITweener[] stage1;
	public UITweener[] stage2;
	public UITweener[] stage3;

	public Card cardPrefab;
	public GameObject[] cardHolder;

	private Card[] cards;

	public UIEventListener.VoidDelegate clickHandler;

	private string effectName = "HG_enhanceFX";

	private bool onlyOneCard;

	private GameObject go;

	// Use this for initialization
	public void Awake () {
		// A click anywhere on the view goes to OnClose, which forwards it to clickHandler set by
		// the mediator.
		UIEventListener.Get(this.gameObject).onClick = OnClose;
		cards = new Card[3];
		cards[0] = UnityEngine.Object.Instantiate(cardPrefab) as Card;
		cards[0].transform.parent = cardHolder[0].transform;
		cards[0].transform.localPosition = new Vector3(0, 0, -1);
		cards[0].transform.localScale = Vector3.one;

		cards[1] = UnityEngine.Object.Instantiate(cardPrefab) as Card;
		cards[1].transform.parent = cardHolder[1].transform;
		cards[1].transform.localPosition = new Vector3(0, 0, -1);
		cards[1].transform.localScale = Vector3.one;

		cards[2] = UnityEngine.Object.Instantiate(cardPrefab) as Card;
		cards[2].transform.parent = cardHolder[2].transform;
		cards[2].transform.localPosition = new Vector3(0, 0, -1);
		cards[2].transform.localScale = Vector3.one;
	}

	public void SetContent ( DeckItemVO[] cardVO ) {

		// BeginAnim reads this flag, so SetContent has to run before the view is enabled for the
		// right branch to play.
		onlyOneCard = cardVO[0] == null && cardVO[1] == null;
		Load();

		for(int i = 0; i < 3; ++i) {
			// Null entries are passed on to Card.SetContent as they are.
			cards[i].SetContent(cardVO[i], null, false, false);
		}
	}

	public void OnClose(GameObject obj) {
		if ( clickHandler != null )
			clickHandler(obj);
	}

	public void OnEnable () {
		light1.setTexturePath("Effect/lightArea", false);
		light2.setTexturePath("Effect/lightArea", false);
		
		StartCoroutine(BeginAnim());
	}

	public void OnDisable () {

		TextureHelper.UnloadTexture( bg);
		TextureHelper.UnloadTexture( light1 );
		TextureHelper.UnloadTexture( light2 );
		TextureHelper.UnloadTexture( light3 );

		TextureHelper.UnloadAnimTexture( anim );
		StopAllCoroutines();
		if (go != null){
			go.SetActive(false);
			// Stop runs 0.5 seconds later to give the effect back to AssetPool.
			this.Invoke("Stop", 0.5f);
		}
	}

	public void Load()
	{
		AssetPool.Instance.GetAsset(MainContainer.BuildTargetPlatform.GetStreamingPath() + effectName + ".unity3d", 
		                            6, 
		                            OnLoad,
		                            AssetObjectPoolId.DEFAULT);
		HDebug.Log("Get Effect Asset:" + MainContainer.BuildTargetPlatform.GetStreamingPath() + effectName + ".unity3d");
	}

	public void OnLoad(GameObject t)
	{
		// A missing asset only logs, leaving go as it was, so Stop and OnDisable skip it.
		if (t == null)
		{
			HDebug.Log("Effect Object is null!");
			return;
		}
		
		go = (GameObject.Instantiate (t)) as GameObject;
		go.transform.parent = this.transform;
		go.transform.localScale = new Vector3(1, 1, 0);
		go.transform.localPosition = new Vector3(0, 0, 12.2f);
	}

	public void Stop()
	{
		if (go != null)
		{
			go.SetActive(false);
			AssetPool.Instance.DestroyObjectAsset(go);
		}
	}

	public IEnumerator BeginAnim () {

		// Stage3 objects are hidden and rewound first so they cannot show before their turn.
		if (onlyOneCard == false) {
			cardHolder[0].gameObject.SetActive(true);
			cardHolder[1].gameObject.SetActive(true);
			foreach (UITweener t  in stage1)
				t.ResetToBegin();
			foreach (UITweener t in stage2)
				t.ResetToBegin();
		} else {
			cardHolder[0].gameObject.SetActive(false);
			cardHolder[1].gameObject.SetActive(false);
		}

		foreach (UITweener t in stage3) {
			t.gameObject.SetActive(false);
			t.ResetToBegin();
		}

		if (onlyOneCard == false) {
			lightAnim.gameObject.SetActive(true);
			lightAnim.ResetToBegin();
			lightAnim.Play(true);

			foreach ( UITweener t in stage1) {
				t.ResetToBegin();
				t.Play(true);
			}

			// Stage2 starts 0.5 s after stage1, and the light goes off 2 s later, so stage3 begins
			// 2.5 s after enable in the full case.
			yield return new WaitForSeconds( 0.5f);

			foreach ( UITweener t in stage2) {
				t.ResetToBegin();
				t.Play(true);
			}

			yield return new WaitForSeconds( 2f);

			lightAnim.gameObject.SetActive(false);
			
		}
		foreach ( UITweener t in stage3) {

			t.gameObject.SetActive(true);
			t.ResetToBegin();
			t.Play(true);
		}
	}
}
