/*
 * While the linked input isn't selected, this pins the label at x 413 with a 280-wide line. If the
 * text's printed width times the font size exceeds 280, it shortens the text before a trailing
 * "..." until the text fits.
 */
using UnityEngine;
public class AutoShrinkLabel : MonoBehaviour
{
    UILabel lbl;
    public UIInput target;
 
    void Start()
    {
        lbl = GetComponent<UILabel>();
    }
    void Update()
    {
        if (UICamera.selectedObject != target.gameObject)
        {
            Vector3 p = lbl.transform.localPosition;
            p.x = 413;
            lbl.transform.localPosition = p;
            lbl.lineWidth = 280;
            string txt = lbl.text;
            Vector2 Txts = lbl.font.CalculatePrintedSize(lbl.text, false, UIFont.SymbolStyle.None);
            int font = lbl.font.size;
            // The printed size is multiplied by the font size so that it is compared in the same
            // units as the 280 line width.
            float w = Txts.x * font;
           
            if (w > 280)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(txt);
                sb.Remove(sb.Length - 3, 3);
                sb.Append("...");
                  
                while (lbl.font.CalculatePrintedSize(sb.ToString(), false, UIFont.SymbolStyle.None).x * lbl.font.size  > 280 && sb.Length >0)
                {
                    // Each pass drops the character just before the three dots, then the width is
                    // measured again.
                    sb.Remove(sb.Length - 4, 1);
                    sb[sb.Length - 3] = '.';
                    
                }
                lbl.text = sb.ToString();
            }
 
            
        }
    }
}
