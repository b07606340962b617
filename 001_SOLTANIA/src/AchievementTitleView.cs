/*
 * Shows a section heading by writing the given title straight into its label.
 */
using UnityEngine;

public class AchievementTitleView : MonoBehaviour
{
	public UILabel Title;
	
	private void Start ()
	{
	
	}
	
	private void Update ()
	{
	
	}
	
	public void SetContent (string title, bool bOutOfScreen = false)
	{
		Title.text = title;
	}
}
