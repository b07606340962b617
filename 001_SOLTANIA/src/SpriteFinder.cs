/*
 * A debug tool that searches the subtree under this object's parent and logs matching node paths
 * through HDebug. On enable it logs the path of each IosNativeInput found under the parent. The
 * two click handlers read a keyword from lb_keywords, lower-case it, and then match it against
 * either sprite names or GameObject names. Each hit is logged as a path built by DumpNodePath,
 * which climbs no more than maxLevel nodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFinder : MonoBehaviour
{
    public UILabel lb_keywords;
    public int maxLevel = 8;

    private void OnEnable()
    {
        if (transform.parent != null)
        {
            IosNativeInput[] iosInputs = transform.parent.GetComponentsInChildren<IosNativeInput>();
            foreach (IosNativeInput input in iosInputs)
            {
                string nodePath = DumpNodePath(input.transform);
                HDebug.Log(nodePath + "\n");
            }
        }        
    }

    public void FindSpriteClick()
    {
        HDebug.Log("############## Find Sprite ##################\n");
        // Nothing is searched when the keyword is empty or there is no parent.
        if (!string.IsNullOrEmpty(lb_keywords.text) && transform.parent != null)
        {
            FindSprite(transform.parent, lb_keywords.text.ToLower());
        }        
    }

    public void FindGameObjectClick()
    {
        HDebug.Log("############## Find GameObject ##################\n");
        if (!string.IsNullOrEmpty(lb_keywords.text) && transform.parent != null)
        {
            FindGameObject(transform.parent, lb_keywords.text.ToLower());
        }        
    }

    /// <summary>
    /// Tests all direct children of root first, then recurses into each child, so root itself is
    /// never tested. Matching ignores case only because callers pass an already lower-cased key.
    /// </summary>
    private void FindGameObject(Transform root, string key)
    {
        int count = root.childCount;
        for (int i = 0; i < count; i++)
        {
            var trans = root.GetChild(i);
            if (trans.name.ToLower().Contains(key))
            {
                HDebug.Log(DumpNodePath(trans) + "\n");
            }
        }

        count = root.childCount;
        for (int i = 0; i < count; i++)
        {
            FindGameObject(root.GetChild(i), key);
        }
    }

    private void FindSprite(Transform root, string sprite_keywords)
    {
        // Passing true includes inactive sprites, so hidden UI is searched too.
        UISprite[] sprites = root.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sp in sprites)
        {
            if (sp.spriteName.ToLower().Contains(sprite_keywords))
            {
                string nodePath = DumpNodePath(sp.transform);
                HDebug.Log(nodePath + "\t\t" + sp.spriteName + "\n");
            }
        }
    }

    /// <summary>
    /// Prepends each name while climbing parents, so the path reads from the ancestor down to t.
    /// currentLevel++ &lt; maxLevel allows exactly maxLevel names: with 8, a node 10 levels deep
    /// logs itself and its 7 nearest ancestors, starting below the real root.
    /// </summary>
    private string DumpNodePath(Transform t)
    {
        int currentLevel = 0;
        List<string> path = new List<string>();
        while (t != null && currentLevel++ < maxLevel)
        {
            path.Insert(0, t.gameObject.name); 
            t = t.parent;
        }
        return string.Join("-->", path.ToArray());
    }
}
