/*
 * Shows a city-event area row: name, description and AP cost from extraAreaInfo, a currency icon
 * for its scoreId, and either a percentage progress bar or an infinity graph.
 */
using UnityEngine;

public class CityEventAreaItemView : MonoBehaviour
{

	// Begin View Components
	public UILabel Name;
	public UILabel Description;
	public UILabel CostValue;
	public GameObject CurrencyIconRoot; // CommonReward
	public CommonReward CurrencyIconPrefab;
	private CommonReward CurrencyIcon;
	public GameObject ProgressPercentageGraph;
	public GameObject InfinityProgressGraph;
	public UILabel ProgressPercentageValue;
	public UISlider ProgressPercentageSlider;
	// End View Component

	public void SetContent(QuestAreaVO vo)
	{
		Name.text = vo.extraAreaInfo.name;
		Description.text = vo.extraAreaInfo.des;
		CostValue.text = "-"+vo.costAP;

		// CurrencyIcon is passed by ref so the helper can assign the icon instance that this view
		// keeps between calls.
		CityEventCityDetailsView.SetCurrencyIcon( CurrencyIconRoot, CurrencyIconPrefab, vo.extraAreaInfo.scoreId, ref CurrencyIcon);
		
		// A negative progress selects the infinity graph. Zero or more shows the bar instead; for
		// example 30 gives a slider value of 0.3 and the label "30".
		ProgressPercentageGraph.SetActive(vo.progress >= 0);
		InfinityProgressGraph.SetActive(vo.progress < 0);

		if(vo.progress >= 0)
		{
			ProgressPercentageSlider.sliderValue = vo.progress*1.0f/100;
			ProgressPercentageValue.text = vo.progress.ToString();
		}
	}
}
