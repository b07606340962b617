/*
 * Keeps per-event records of audio components with their starting volume and fade values, so
 * volume code can scale each component against its starting level. AddEventsInGroup walks every
 * EventListener under a named group and files the component on the same object under the
 * listener's event name in a shared static dictionary. RemoveEventsInGroup walks the same group
 * and drops the entries by event name.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric;

public class AudioComponentInfo
{
    public Fabric.Component _comp;
    public float _initialVolume;       // stores other components initial volume
    public float _fadeVolume;          // tracks the components local fade
    public float _volumeStep;

    /// <summary>
    /// Copies the component's volume at creation, so later changes to comp.Volume are not reflected
    /// in _initialVolume. The fade value starts at 1.0 and the step at zero.
    /// </summary>
    public AudioComponentInfo(Fabric.Component comp)
    {
        _comp = comp;
        _initialVolume = comp.Volume;
        _fadeVolume = 1.0f;
        _volumeStep = 0.0f;
    }

    /// <summary>
    /// A static dictionary shared by all callers; entries stay until RemoveEventsInGroup drops
    /// them.
    /// </summary>
    public static Dictionary<string, List<AudioComponentInfo>> componentInfoByEventNameDict = new Dictionary<string, List<AudioComponentInfo>>();

    public static void AddEventsInGroup(string groupComponentName)
    {
        Fabric.Component groupComponent = FabricManager.Instance.GetComponentByName(groupComponentName);
        if (groupComponent != null)
        {
            var comps = groupComponent.GetComponentsInChildren<EventListener>();
            // Listeners whose object has no audio Component are skipped. Calling this twice for
            // one group appends a second record per component rather than replacing it. Several
            // listeners with the same event name share one list.
            foreach (EventListener eventListener in comps)
            {
                Fabric.Component relatedAudioComponent = eventListener.GetComponent<Fabric.Component>();
                if (relatedAudioComponent != null)
                {
                    List<AudioComponentInfo> componentList = null;
                    if (!componentInfoByEventNameDict.TryGetValue (eventListener._eventName, out componentList))
                    {
                        componentList = new List<AudioComponentInfo>();
                        componentInfoByEventNameDict.Add(eventListener._eventName, componentList);
                        AudioManager.LogDebugInfo(string.Format("Added audio event {0} to component info dictionary", eventListener._eventName));
                    }

                    AudioComponentInfo compInfo = new AudioComponentInfo(relatedAudioComponent);
                    componentList.Add(compInfo);
                    AudioManager.LogDebugInfo(string.Format("Component info created for {0} (volume={1})", compInfo._comp.Name, compInfo._comp.Volume));
                }
            }
        }
    }

    public static void RemoveEventsInGroup(string groupComponentName)
    {
        Fabric.Component groupComponent = FabricManager.Instance.GetComponentByName(groupComponentName);
        if (groupComponent != null)
        {
            var comps = groupComponent.GetComponentsInChildren<EventListener>();
            foreach (EventListener eventListener in comps)
            {
                List<AudioComponentInfo> componentList = null;
                // Removal is by event name, so it also drops records that other groups added under
                // the same name. A second listener with an already removed name is logged as an
                // error.
                if (componentInfoByEventNameDict.TryGetValue(eventListener._eventName, out componentList))
                {
                    componentList.Clear();
                    componentInfoByEventNameDict.Remove(eventListener._eventName);
                    AudioManager.LogDebugInfo(string.Format("Removed all component info for audio event {0}", eventListener._eventName));
            }
            else
            {
                    AudioManager.LogError(string.Format("No entry in component info dictionary for audio event {0}", eventListener._eventName));
                }
            }
        }
    }
}
