/*
 * Leader storage, where slot 0 of its StorageTable holds the hero card. Preview rewrites that slot
 * with a new card and, optionally, the previous one, passes the new card to any AniHeroInfo child,
 * and drives the experience slider.
 */
using UnityEngine;

public class StorageLeader : StorageTable
{
    public UISlider slider_exp;

    public GameObject go_tip;

    // Use this for initialization
    void Awake()
    {
        InitSquads();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
    }

    public bool IsEmpty()
    {
        // Only slot 0 is consulted.
        return slotList[0].data == null;
    }

    public DeckItemVO GetData()
    {
        return slotList[0].data;
    }

    public bool AddCard(DeckItemVO vo)
    {
        StorageItem empty = GetEmptySlot();
        if (vo == null || empty == null)
        {
            return false;
        }

        empty.DragIn(vo);

        return true;
    }      

    public void Preview(DeckItemVO vo, DeckItemVO oldVO = null)
    {
        StorageItem si = slotList[0];

        si.SetContent(vo, oldVO);

        AniHeroInfo aniHero = si.GetComponentInChildren<AniHeroInfo>();
        if (aniHero != null)
        {
            si.GetComponentInChildren<AniHeroInfo>().Preview(vo,true);
        }

        if (slider_exp != null)
        {
            if (vo != null)
            {
                slider_exp.gameObject.SetActive(true);
                // The fraction is exp / EXP, so 30 / 120 gives 0.25; an EXP of 0 gives 0 instead
                // of dividing by zero.
                slider_exp.sliderValue = vo.EXP == 0 ? 0 : ((float)vo.exp/(float)vo.EXP);
            }
            else
            {
                // The slider is hidden when there is no card.
                slider_exp.gameObject.SetActive(false);
            }

        }
    }
}
