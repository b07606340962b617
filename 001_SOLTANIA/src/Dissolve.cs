/*
 * Replaces the object's material with a dissolve material loaded from Resources. It then has
 * iTween drive that material's _Amount value between 0 and 1 in a ping-pong loop, with each leg
 * lasting DuritionTime and using the chosen easing. If the load fails, the material is left as it
 * was.
 */
using UnityEngine;
using System;

public class Dissolve : MonoBehaviour
{
    Material cacheMat;
	int AmoutId;
	public float DuritionTime = 1f;		//動畫持續時間
	public iTween.EaseType Type = iTween.EaseType.linear;	//動畫緩動方式
	
	void Start()
	{
		cacheMat = this.gameObject.renderer.material;
		//載入溶解材質
		Material mat = Resources.Load<Material>("DissolveEffect/Dissolve");
		//檢查材質是否正常載入
		if(mat != null)
		{
			mat.name = "Dissolve";
	 
			this.renderer.material = mat;
			Shader shader = this.renderer.material.shader;
			//獲取_Amount屬性的id
			AmoutId = Shader.PropertyToID("_Amount");			
			iTween.ValueTo(gameObject, iTween.Hash ("from", 0.0f,"to", 1.0f, "easetype" , Type, "time", DuritionTime, "onupdate", "UpdateValue", "looptype", iTween.LoopType.pingPong));
		}
	}
    /// <summary>
    /// iTween calls this by name through the "onupdate" option, so renaming it stops the animation
    /// from reaching the shader.
    /// </summary>
    void UpdateValue(float value)
    {
		this.renderer.material.SetFloat(AmoutId, value);
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
