using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class ClickMask : MonoBehaviour
{
    public ClickMask()
    {
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    private void OnClick()
    {
    }
}
