using UnityEngine;

// This script adds 3D perspective style parallax to a UI screen with layered 2D elements

public class PerspectiveLayer : MonoBehaviour
{
    // Scale of each layered UI element, from front most to back most
    private float[] layerScales = new float[] { 1.0f, 0.6f, 0.3f, 0.1f };

    // private reference needed for scaling each layer
    private class LayerData
    {
        public GameObject obj;
        public Vector3 pos;
    }
    private LayerData[] layers;

    // this is the arbitray illusion of 3D perspective distance between each layer. larger numbers give a feeling of being farther away from the screen
    public Vector2 margin = new Vector2(100.0f, 100.0f);

    //  Where the UI screen's root UI element is currently positioned
    private Vector2 offsetPos = Vector2.zero;

    // The maximum distance we can offset the root UI element
    public Vector2 offsetSensitive = new Vector2(40, 30);

    // Invert the accelerometer x and y axes if necessary
    public bool InvertAcc = false;

    // Runtime accelerometer data
    private Vector2 frameAcc = Vector2.zero;
    private const int MaxHistory = 10;
    private Vector3[] frameAccHistory = new Vector3[MaxHistory];
    private int currHistoryIndex= 0;

    void Start()
    {
        int cnt = gameObject.transform.GetChildCount();
        if (cnt > 0)
        {
            layers = new LayerData[cnt];
        }

        for (int i = 0; i < cnt; ++i)
        {
            var child = gameObject.transform.GetChild(i).gameObject;
            int newname = cnt;
            if (int.TryParse(child.name, out newname))
            {
                if (newname < cnt)
                {
                    layers[newname] = new LayerData();
                    layers[newname].obj = child;
                    layers[newname].pos = child.transform.localPosition;
                }
            }
        }
        for (int i = 0; i < MaxHistory; ++i)
        {
            frameAccHistory[i] = Vector3.zero;
        }
    }

    void Update()
    {
        // To make the UI element bounce back to it's origin position after releasing, slowly drop the offset to 0
        {
            offsetPos *= 0.95f;
        }

        frameAccHistory[(++currHistoryIndex) % MaxHistory] = Input.acceleration;
        
        // calculate the tilt steer and constrain it within the bounds of the UI screen
        // make sure to invert axes correctly. a tablet in landscape mode works well,
        // but you need to add another if block for portrait if you want to support that
        int measureRadius = 5;
        Vector3 averageA1 = Vector3.zero;
        for (int i = 0; i < measureRadius; ++i)
        {
            averageA1 += frameAccHistory[(currHistoryIndex + MaxHistory - i) % MaxHistory];
        }
        averageA1 /= measureRadius;

        Vector3 averageA2 = Vector3.zero;
        for (int i = 0; i < measureRadius; ++i)
        {
            averageA2 += frameAccHistory[(currHistoryIndex + i + 1) % MaxHistory];
        }
        averageA2 /= measureRadius;
        Vector3 averageA = averageA1 - averageA2;
		if(InvertAcc)
		{
			frameAcc.x = averageA.y;
			frameAcc.y = -averageA.x;
		}
		else
		{
			frameAcc.x = averageA.x;
			frameAcc.y = -averageA.y;
		}
        
        frameAcc.Scale (offsetSensitive);
        {
            offsetPos += frameAcc * Time.deltaTime;
            offsetPos.x = Mathf.Clamp(offsetPos.x, -1, 1);
            offsetPos.y = Mathf.Clamp(offsetPos.y, -1, 1);
            UpdateLayers();
        }
    }

    // update layers with latest frame data
    void UpdateLayers()
    {
        for (int i = 0; i < layers.Length; ++i)
        {
            if (layers[i] == null) continue;
            float scale = layerScales[Mathf.Min(i, layerScales.Length - 1)];
            Vector3 offset = Vector3.zero;
            offset.x = offsetPos.x * scale * margin.x;
            offset.y = offsetPos.y * scale * margin.y;
            layers[i].obj.transform.localPosition = layers[i].pos + offset;
        }
    }
}
