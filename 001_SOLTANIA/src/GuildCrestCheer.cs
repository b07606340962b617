using UnityEngine;

public class GuildCrestCheer : MonoBehaviour
{
    public UITexture bg;
    public EXT_UITexture m1ray;
    public OTA_Crest mCrest;
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    public void OnDisable()
    {
		TweenScale[] twees = GetComponentsInChildren<TweenScale>(true);
		foreach(TweenScale one in twees)
		{
			if( one != null )
			{
				one.Reset();
			}
		}
    }

    public void OnEnable()
    {
        SoundHelper.PlaySFX( "SFX/Summon/ChestOpen" );

        Shader mshader = Shader.Find("Unlit/Transparent Colored");
        bg.material = new Material(mshader);
        bg.color = new Color(0f, 0f, 0f, 1f);

        Shader mshader2 = Shader.Find("Unlit/Transparent Colored");
        m1ray.material = new Material(mshader2);
        m1ray.setTexturePath("Effect/box_light_big");

        TweenScale[] twees = GetComponentsInChildren<TweenScale>(true);
		foreach(TweenScale one in twees)
        {
            if (one != null)
            {
                one.Play(true);
            }
        }
    }

    public void OnBGColliderClicked(GameObject go)
    {
    }
}
