/*
 * Holds a highlight sprite that starts hidden and is switched on or off by ShowFTEContent and
 * DisableFTEContent; neither reads its step argument.
 */
using UnityEngine;

public class HomeFTE : MonoBehaviour
{
    public UISprite lightUI;

    private void Start()
    {
        if (this.lightUI != null)
        {
            this.lightUI.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
    }

    public void ShowFTEContent(int step)
    {
        this.lightUI.gameObject.SetActive(true);
    }

    public void DisableFTEContent(int step)
    {
        this.lightUI.gameObject.SetActive(false);
    }
}
