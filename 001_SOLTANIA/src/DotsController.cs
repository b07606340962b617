/*
 * Runs the tap mini-game shown during boss skill animations. initForOneBattle resets the static
 * score and round counters and hides all dots. Each initForOnClick starts one round: it shows the
 * grey parent dots, then a coroutine picks one of four dots after 0.5 s and opens a 0.8 s window
 * in which a tap on the matching parent dot scores a point. The dot layer hides 2.5 s after the
 * round starts. Textures are loaded on enable and released on disable.
 */
using System.Collections;
using UnityEngine;

public class DotsController : MonoBehaviour
{
	public GameObject dotsRoot;

	public EXT_UITexture[] dots;

	public EXT_UITexture[] parentDots;

	public EXT_UITexture[] shineDots;

	/// <summary>
	/// Static so the fight mediator can read the score when the battle ends; reset only by
	/// initForOneBattle.
	/// </summary>
	public static int points;

	/// <summary>
	/// Counts rounds started, not taps.
	/// </summary>
	public static int totalClick;

	private Texture2D dotGrey;

	private Texture2D dotBlue;

	private bool clickAble;

	/// <summary>
	/// Index picked by showCorrectPoint, compared with the index parsed from the tapped dot's name.
	/// </summary>
	private int correctDot;

	public void initForOneBattle()
	{
		points = 0;
		totalClick = 0;
		EXT_UITexture[] array = dots;
		foreach (EXT_UITexture eXT_UITexture in array)
		{
			eXT_UITexture.gameObject.SetActive(value: false);
		}
		array = parentDots;
		foreach (EXT_UITexture eXT_UITexture2 in array)
		{
			eXT_UITexture2.gameObject.SetActive(value: false);
		}
		array = shineDots;
		foreach (EXT_UITexture eXT_UITexture3 in array)
		{
			eXT_UITexture3.gameObject.SetActive(value: false);
		}
	}

	public void initForOnClick()
	{
		// Taps are ignored until the coroutine opens the window.
		clickAble = false;
		totalClick++;
		dotsRoot.SetActive(value: true);
		EXT_UITexture[] array = dots;
		for (int i = 0; i < array.Length; i++)
		{
			EXT_UITexture eXT_UITexture = array[i];
			eXT_UITexture.gameObject.SetActive(value: false);
			eXT_UITexture.color = Color.white;
			eXT_UITexture.setTexture(dotGrey);
		}
		array = parentDots;
		for (int i = 0; i < array.Length; i++)
		{
			EXT_UITexture eXT_UITexture2 = array[i];
			eXT_UITexture2.gameObject.SetActive(value: true);
			eXT_UITexture2.color = Color.white;
			eXT_UITexture2.alpha = 0.6f;
			eXT_UITexture2.setTexture(dotGrey);
		}
		array = shineDots;
		for (int i = 0; i < array.Length; i++)
		{
			EXT_UITexture eXT_UITexture3 = array[i];
			eXT_UITexture3.gameObject.SetActive(value: false);
			eXT_UITexture3.color = Color.red;
			eXT_UITexture3.alpha = 0.5f;
			eXT_UITexture3.setTexture(dotBlue);
		}
		StartCoroutine(showCorrectPoint());
		// 2.5 s is later than the 0.5 + 0.8 s window, so the tap result stays visible before the
		// layer hides.
		Invoke("hideDots", 2.5f);
	}

	public void hideDots()
	{
		dotsRoot.SetActive(value: false);
	}

	private void Start()
	{
		EXT_UITexture[] array = parentDots;
		foreach (EXT_UITexture eXT_UITexture in array)
		{
			UIEventListener.Get(eXT_UITexture.gameObject).onClick += dotClick;
		}
	}

	private void dotClick(GameObject target)
	{
		if (clickAble)
		{
			// Parent dot objects must be named with their index, e.g. "2", because the name is
			// parsed as an int and used to index shineDots; a non-numeric name throws here.
			int num = int.Parse(target.name);
			if (correctDot == num)
			{
				SoundHelper.PlaySFX("SFX/CityEventTap/Green");
				points++;
				showClickResult(num, succeed: true);
			}
			else
			{
				SoundHelper.PlaySFX("SFX/CityEventTap/Red");
				showClickResult(num, succeed: false);
			}
			// Only one tap counts per round, right or wrong.
			clickAble = false;
		}
	}

	private void showClickResult(int index, bool succeed)
	{
		if (succeed)
		{
			shineDots[index].color = Color.green;
		}
		else
		{
			shineDots[index].color = Color.red;
		}
		shineDots[index].alpha = 0.5f;
		shineDots[index].gameObject.SetActive(value: true);
		for (int i = 0; i < parentDots.Length; i++)
		{
			if (i != index)
			{
				parentDots[i].alpha = 0.3f;
			}
		}
	}

	private IEnumerator showCorrectPoint()
	{
		yield return new WaitForSeconds(0.5f);
		// The upper bound is exclusive, giving 0 to 3, so dots, and the parent and shine dots
		// matched by index, need at least four entries.
		int r = Random.Range(0, 4);
		dots[r].gameObject.SetActive(value: true);
		dots[r].setTexture(dotGrey);
		TweenScale ts = dots[r].GetComponent<TweenScale>();
		ts.enabled = true;
		ts.ResetToBegin();
		ts.Play();
		correctDot = r;
		clickAble = true;
		yield return new WaitForSeconds(0.8f);
		// Closes the window even if no tap came; a miss scores nothing.
		clickAble = false;
	}

	private void Update()
	{
	}

	protected void OnEnable()
	{
		dotGrey = (Resources.Load("UI/dotGrayScale", typeof(Texture2D)) as Texture2D);
		dotBlue = (Resources.Load("UI/dotBlue", typeof(Texture2D)) as Texture2D);
	}

	protected void OnDisable()
	{
		EXT_UITexture[] array = dots;
		foreach (EXT_UITexture eXT_UITexture in array)
		{
			// Texture references are cleared from the materials before the shared textures are
			// unloaded below.
			if (eXT_UITexture.material != null)
			{
				eXT_UITexture.material.mainTexture = null;
			}
		}
		array = shineDots;
		foreach (EXT_UITexture eXT_UITexture2 in array)
		{
			if (eXT_UITexture2.material != null)
			{
				eXT_UITexture2.material.mainTexture = null;
			}
		}
		array = parentDots;
		foreach (EXT_UITexture eXT_UITexture3 in array)
		{
			if (eXT_UITexture3.material != null)
			{
				eXT_UITexture3.material.mainTexture = null;
			}
		}
		Resources.UnloadAsset(dotGrey);
		Resources.UnloadAsset(dotBlue);
	}
}
