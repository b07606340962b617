using System;
using UnityEngine;

public class MaskSlot : MonoBehaviour
{
    public GameObject mask;
    public GameObject shine;

    public event EventHandler<EventArgs> maskClickHandler;

    // Note - Awake is used to initialize variables or states before the application starts.
    void Awake()
    {
    }

    public virtual void Start()
    {
        PrideRo.Utils.BindButtonClickEvent(mask,
                                                    "OnMaskClick",
                                                    gameObject);
    }

    // Note - Update is called once per frame
    void Update()
    {
    }

    void OnMaskClick()
    {
        SetActive(true);
        if (maskClickHandler != null)
        {
            maskClickHandler(this, new EventArgs());
        }
    }

    public virtual void SetActive(bool flag)
    {
    }
}
