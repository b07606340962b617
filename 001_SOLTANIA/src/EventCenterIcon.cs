using UnityEngine;
using PrideRo;
public class EventCenterIcon : MonoBehaviour
{
    public OTA_UITexture tex;

    public UILabel eventName;

    public GameObject goNew;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetContent(EventItemInfo e)
    {
      tex.SetEventCenterIcon(e.img1);

      PrideRo.Utils.SetLabel(eventName, e.name);

      EventItem.ShowNewGameObject(goNew, EventItem.IsNewEvent(e.id));
    }
}
