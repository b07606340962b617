/*
 * Home-screen tip that shows text looked up through DataStr.getString and, when clicked, asks the
 * achievement proxy to fetch the achievements.
 */
using UnityEngine;

public class AchievementHomeTips : MonoBehaviour
{
	public UILabel lb_text;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetContent(string str)
	{
		if(null != str)
			lb_text.text = DataStr.getString(str);
	}
	
	void OnClick()
	{
		AchievementProxy achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
		achievementProxy.GetAchievements() ;
	}
	
	
}
