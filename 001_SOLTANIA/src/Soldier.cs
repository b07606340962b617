/*
 * Shows one army card with a highlight frame and plays its raise animation. Awake creates the card
 * under go_card, and SetContent fills or hides it. Move colors the highlight and picks the
 * animation by actor and speed.
 */
using UnityEngine;

public class Soldier : MonoBehaviour
{
    private Card card;
    public Card cardPrefab;
	public GameObject go_card;
	public ArmyCardVO data;
	public UISlicedSprite go_light;
	public Animation animation;
	
	// Use this for initialization
	
	private void Awake()
	{
	    card = Instantiate(cardPrefab) as Card;
        card.transform.parent = go_card.transform;
        card.transform.localPosition = new Vector3(0f, 0f, 0f);
        card.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	private void Start()
	{
	}
	
	private void OnEnable()
	{
		go_light.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
	
	public void HighLight(bool flag)
	{
		go_light.gameObject.SetActive(flag);
	}
	public void SetContent(ArmyCardVO vo, string actor)
	{
		data = vo;
		
		HighLight(false);
		// A null value hides the card object but is still stored as data.
		if(vo == null)
		{
			card.gameObject.SetActive(false);
		}
		else
		{
			card.gameObject.SetActive(true);
			card.SetContent(vo, null, false, false);
		}
	}

	public void Move(string actor, bool quickMove)
	{
		// Quick moves are lit yellow for either side; otherwise "self" is lit green and any other
		// actor red.
		go_light.color = quickMove ? Color.yellow : (actor == "self")?(Color.green):Color.red;
		HighLight(true);
		string ani_name;

		if (quickMove)
		{
			// These clip names must exist on the Animation component: quick moves use the short
			// clips and other moves the "_Long" ones.
			ani_name = actor == "self" ? "Raise_Soldier" : "Raise_Enemy";
		}
		else
		{
			ani_name = actor == "self" ? "Raise_Soldier_Long" : "Raise_Enemy_Long";
		}
		animation.Rewind();
		animation.Play(ani_name);
    }

    public void OnMoveEnd()
    {
        HighLight(false);
    }
}
