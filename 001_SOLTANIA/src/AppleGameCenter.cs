/*
 * Supplies one shared AppleGameCenter component, built on a new GameObject the first time Instance
 * is read.
 */
using UnityEngine;
public class AppleGameCenter : GameCenterBase
{
    private static AppleGameCenter instance;

    public static AppleGameCenter Instance
    {
        get
        {
            // Unity's overloaded null check also makes this recreate the component after it is
            // destroyed.
            if (instance == null)
            {
                instance = new GameObject(typeof(AppleGameCenter).Name).AddComponent<AppleGameCenter>();
            }
            return instance;
        }
    }
}
