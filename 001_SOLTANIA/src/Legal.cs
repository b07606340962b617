using UnityEngine;

public class Legal : MonoBehaviour {

        public UITexture bg;
		public EXT_UITexture legal;

		// Use this for initialization
		void Awake () {
			legal.setTexturePath("Bg/Legal");
		}

		// Use this for initialization
		void Start () {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            bg.material = new Material(shader);
            bg.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		}

		// Update is called once per frame
		void Update () {
	
		}

}
