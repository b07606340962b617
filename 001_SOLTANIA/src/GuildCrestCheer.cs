/*
 * The celebration overlay shown after a crest is saved. Each time it is enabled it plays a sound
 * and creates fresh materials for the black background and the light ray. It also plays every
 * TweenScale beneath it, including tweens on inactive children. OnDisable rewinds those tweens so
 * the next show starts from the beginning, and OnDestroy frees the materials made here.
 */
using UnityEngine;

public class GuildCrestCheer : MonoBehaviour
{
    public UITexture bg;
    public EXT_UITexture m1ray;
    public OTA_Crest mCrest;
    private Material mBgMaterial;
    private Material mRayMaterial;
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
		// The true argument includes inactive children, so tweens on hidden parts are rewound as
		// well.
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
        // The previous material is destroyed before a new one is made, because every enable
        // creates another material.
        if (mBgMaterial != null)
        {
            Destroy(mBgMaterial);
        }
        mBgMaterial = new Material(mshader);
        bg.material = mBgMaterial;
        bg.color = new Color(0f, 0f, 0f, 1f);

        Shader mshader2 = Shader.Find("Unlit/Transparent Colored");
        if (mRayMaterial != null)
        {
            Destroy(mRayMaterial);
        }
        mRayMaterial = new Material(mshader2);
        m1ray.material = mRayMaterial;
        m1ray.setTexturePath("Effect/box_light_big");

        // Starts every scale tween forward. Play(true) runs them in the forward direction,
        // matching the rewind done in OnDisable.
        TweenScale[] twees = GetComponentsInChildren<TweenScale>(true);
		foreach(TweenScale one in twees)
        {
            if (one != null)
            {
                one.Play(true);
            }
        }
    }

    void OnDestroy()
    {
        if (mBgMaterial != null)
        {
            Destroy(mBgMaterial);
        }
        if (mRayMaterial != null)
        {
            Destroy(mRayMaterial);
        }
    }

    public void OnBGColliderClicked(GameObject go)
    {
    }
}
