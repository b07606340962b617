/*
 * Empty Unity component with no-op Start and Update.
 */
using UnityEngine;

public class EventPage : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
