using UnityEngine;
using PrideRo;

public class GuildSeemoreItem : MonoBehaviour
{
    public UILabel seemoreLabel;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void SetContent(bool more)
    {
        if (more)
        {
            seemoreLabel.SetLabel(DataStr.getString("common.list.seeMore"));
        }
        else
        {
            seemoreLabel.SetLabel(DataStr.getString("common.list.noMore"));
        }
    }
}
