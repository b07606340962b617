/*
 * Each frame sets a uniform scale, the larger of 2·width/height divided by 1136 and 2 divided by
 * 768.
 */
using UnityEngine;

internal class AutoSizeBackground : MonoBehaviour
{
    private void Update()
    {
        var h = 2.0f;
        var w = h / Screen.height * Screen.width;
        var scaleX = w / 1136;
        var scaleY = h / 768;

        var scale = Mathf.Max(scaleX, scaleY);
        transform.localScale = new Vector3(scale, scale, 1.0f);

    }

}
