/*
 * Shows the victory or defeat banner. SetContent activates the object, loads the wing texture for
 * the outcome into both wings, switches the matching group on and plays the entry animation. Close
 * plays the leave animation. Disabling the object unloads both wing textures, so each SetContent
 * loads them again.
 */
using UnityEngine;

public class ShowBattleResult : MonoBehaviour 
{
	public EXT_UITexture ut_wingLeft;
	public EXT_UITexture ut_wingRight;

	public EXT_UITexture ut_victory;
	public EXT_UITexture ut_defeated;

	public Animation anim;

    public GameObject go_victory;
    public GameObject go_defeated;

	void OnDisable() 
	{
		TextureHelper.UnloadTexture(ut_wingLeft);
		TextureHelper.UnloadTexture(ut_wingRight);
	}
	
	public void SetContent(bool bWin = true)
	{
		this.gameObject.SetActive(true);
		
		string url = bWin ? "UI/wing" : "UI/wing_gray";

		TextureHelper.SetTexture(ut_wingLeft, 	TextureManager.Instance.GetTexture(url));
		TextureHelper.SetTexture(ut_wingRight, 	TextureManager.Instance.GetTexture(url));

		go_victory.SetActive(bWin);
		go_defeated.SetActive(!bWin);

        anim.Play("BattleReulstAnim");
	}

	
	public void Close()
	{
		anim.Play("BattleResultLeaveAnim");
	}
}
