using UnityEngine;

public class XXOO: UIPanel
{
    // Use this for initialization
    void Start()
    {
        
    }

    public void setContent(string vo)
    {
        
    }
}
