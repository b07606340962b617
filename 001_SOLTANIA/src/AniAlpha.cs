/*
 * Copies the inspector-set mAlpha into the sibling UIWidget's color every frame, so animating
 * mAlpha fades the widget.
 */
using UnityEngine;

public class AniAlpha : MonoBehaviour
{
    #region 
    UIWidget widget ;
    #endregion  
    
    #region Public.
    public float mAlpha = 1.0f;

    #endregion  
    
    #region Methods.
    void Awake()
    {
        widget = GetComponent<UIWidget>() ;
    }
    void Update()
    {
        SetAlpha(mAlpha);
    }
    void SetAlpha(float v)
    {
        if (widget != null)
        {
            // Color is a struct, so a copy is edited and then assigned back.
            Color c = widget.color;
            c.a = v;
            widget.color = c;
        }
    }
    #endregion  
}
