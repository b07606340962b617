/*
 * Raises clickHandler with this view as sender whenever the object receives OnClick.
 */
using UnityEngine;
using System;

public class BuyView : MonoBehaviour
{
    public event EventHandler<EventArgs> clickHandler;

    // Use this for initialization
    void Start()
    {
    }

    void OnClick()
    {
        clickHandler(this, new EventArgs());
    }

    void Update()
    {
    }
}
