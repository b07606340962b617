/*
 * List item for a system message that limits the body to a fixed height. updateContents sets the
 * title and body, and if the rendered body is taller than H it binary-searches the longest prefix
 * that fits and shows a more button. updateCollider then sizes the collider, places the button for
 * the current text and raises AC_LAYOUT; onMore switches between the full body and the shortened
 * one.
 */
using UnityEngine;

public class SysMessageItem : PVPBaseItem
{
    public const string AC_LAYOUT = "ac_layout";
    const int H = 80;
    public UILabel l_title;
    public UILabel l_content;
    public GameObject btn_go;
    public UIImageButton btn_more;
    public UISprite sp_icon;
    public BoxCollider bc;

    private SystemMessageVO vo;
    private bool extended = false;

    protected override void updateContents(object _data)
    {
        vo = _data as SystemMessageVO;
        l_title.text = vo.title;

        string s = vo.body;
        l_content.text = s;

        float scalex = l_content.transform.localScale.x;
        // Rendered size is the label's relative size times its x scale, compared against H in the
        // same units.
        Vector2 v = l_content.relativeSize*scalex;

        int start = 0;
        int end = s.Length;
        int z = (start + end)/2;
        string ss = string.Empty;
        btn_more.gameObject.SetActive(v.y > H);
        if (v.y > H)
        {
            // Each probe renders the first z characters: too tall moves end below z, and a fit
            // moves start above it. For a 200-character body the first probe is 100 characters.
            while (start <= end)
            {
                z = (start + end)/2;
                ss = s.Substring(0, z);
                l_content.text = ss;
                v = l_content.relativeSize*scalex;
                if (v.y > H)
                {
                    end = z - 1;
                }
                else
                {
                    start = z + 1;
                }
            }
            // The last probed length is cut by 10 more characters, never below 0.
            z = Mathf.Max(0, z - 10);
            l_content.text = s.Substring(0, z);
        }

        updateCollider();
    }

    private void updateCollider()
    {
        float scalex = l_content.transform.localScale.x;
        Vector2 v = l_content.relativeSize*scalex;
        float h;
        // Short text gets a fixed height of 150; longer text gets 30 plus the label's downward
        // offset plus its height.
        if (v.y < H)
        {
            h = 150f;
        }
        else
        {
            h = (30f - l_content.transform.localPosition.y + v.y);
        }
        Vector3 v3 = bc.size;
        v3.y = h;
        bc.size = v3;
        // The center sits at half the size with a negative y, so the box spans right and down from
        // the item's origin.
        bc.center = new Vector3(v3.x/2, -v3.y/2, 0);
        v3 = btn_more.transform.localPosition;
        // Places the more button near the bottom edge of the new box.
        v3.y = -h + btn_more.transform.localScale.y + 40;
        btn_more.transform.localPosition = v3;

        // Raises AC_LAYOUT so handlers can react to the changed height.
        callHanderAction(AC_LAYOUT, null, null);
    }

    public void onGo()
    {
    }

    public void onMore()
    {
        Quaternion angles = btn_more.transform.localRotation;
        // Expanding shows the full body and hides the more button; collapsing runs updateContents
        // again to shorten the text.
        if (!extended)
        {
            l_content.text = vo.body;
            updateCollider();
            angles.z = 180;
            btn_more.gameObject.SetActive(false);
        }
        else
        {
            updateContents(vo);
            angles.z = 0;
        }
        btn_more.transform.localRotation = angles;
        extended = !extended;
    }
}
