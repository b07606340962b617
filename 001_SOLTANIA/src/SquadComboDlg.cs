/*
 * Minimal confirm popup that hides its own GameObject when dlg is tapped; the tap is bound in
 * Start.
 */
using UnityEngine;
using PrideRo;

public class SquadComboDlg : MonoBehaviour {

	public GameObject dlg;  // confirm dialog

	#region Mediator methods

	void Awake()
	{
        
	}

	void Start()
	{
		Utils.BindButtonClickEvent(dlg, "OnDlgTap", this.gameObject);
	}

    void OnDlgTap()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

}
