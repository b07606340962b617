/*
 * Prepares a 3D background with black linear fog and a child camera whose animation stays stopped
 * until StartAnimation is called. While this component is enabled, the UI camera draws over the
 * scene without clearing it, and disabling it restores solid-color clearing. eventHandler receives
 * "OnEndWalk" two seconds after StartAnimation.
 */
using UnityEngine;

public class MeshBackground : MonoBehaviour {

    Animation walkAnim;
    public System.Action<string> eventHandler;

	void Awake () {
        Camera cam = GetComponentInChildren<Camera>();
        if (cam != null) {
            walkAnim = cam.animation;
            // Stopped here so the walk plays only when StartAnimation is called.
            walkAnim.playAutomatically = false;
            walkAnim.Stop();

            // Renders before the UI camera, which OnEnable sets to depth 1.
            cam.depth = 0;
        }

        RenderSettings.fog = true;
        RenderSettings.fogColor = Color.black;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogDensity = 0.01f;
        RenderSettings.fogStartDistance = 1;
        RenderSettings.fogEndDistance = 50;
    }

    // Update is called once per frame
    void Update () {

    }

    void OnEnable() {
        UICamera cam = UnityEngine.Object.FindObjectOfType<UICamera>();
        if (cam != null) {
            cam.cachedCamera.clearFlags = CameraClearFlags.Nothing;
            cam.cachedCamera.depth = 1;
        }
    }

    void OnDisable() {
        UICamera cam = UnityEngine.Object.FindObjectOfType<UICamera>();
        if (cam != null) {
            cam.cachedCamera.clearFlags = CameraClearFlags.SolidColor;
        }
    }

    public void StartAnimation() {
        if (walkAnim != null) {
            walkAnim.Play();
        }

        // The two-second timer is fixed, regardless of clip length or whether a camera animation
        // was found.
        Invoke("OnAnimationEnd", 2.0f);
    }

    public void OnAnimationEnd() {
        if (eventHandler != null)
            eventHandler("OnEndWalk");
    }
}
