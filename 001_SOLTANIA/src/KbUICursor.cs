using UnityEngine;

//功能：跟随鼠标移动的光标组件。
//其中如果设置了父节点cursorRoot(一般情况下则为顶层UIRoot节点下),脚本会将光标移动到这个节点下方。
//Transform的层级可以自己设置。
//SetCursor(GameObject go)则是控制光标变化的静态方法。传入一个光标物体。它会根据对象的scale到设置光标的位置和缩放。

//使用example:
//  只需要上面的物体上实例化一个光标的Prefab。并将UicCursor脚本加到上面即可

public class KbUICursor: MonoBehaviour
{
	public static float SCursorZ = 0.0f;
	
	private static KbUICursor mInstance = null;

	public Camera uiCamera;		// This object's camera.
	public GameObject m_cursorRoot;
	private Transform mTrans;
	
	void Awake()
	{
		mInstance = this;
	}

    void OnDestroy()
    {
        mInstance = null;
    }

	void Start ()
	{
		mTrans = transform;
		// Try to find the camera.
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}	
	
	void Update ()
	{			
		Vector3 pos = Input.mousePosition;
		
		
		if (uiCamera != null)
		{
			// Since the screen can be of different than expected size, we want to convert
			// mouse coordinates to view space, then convert that to world position.
			pos.x = Mathf.Clamp01(pos.x / Screen.width);
			pos.y = Mathf.Clamp01(pos.y / Screen.height);
			
			mTrans.position = uiCamera.ViewportToWorldPoint(pos);
			
			// For pixel-perfect results
			if (uiCamera.isOrthoGraphic)
			{
				mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
			}
		} 
		else 
		{
			// If no camera is referenced, assume that it's a 2D interface
			pos.x -= Screen.width  * 0.5f;
			pos.y -= Screen.height * 0.5f;
			mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, mTrans.localScale);
		}

		mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, -100.0f);
	}
	
	public static void SetCursor(GameObject go)
	{
		ClearCursor();
		if(go != null)
		{
			Vector3 scale = new Vector3(go.transform.localScale.x, go.transform.localScale.y, 1.0f);
			go.transform.parent = mInstance.m_cursorRoot.transform;
			go.transform.localPosition = new Vector3(0.0f, 0.0f, SCursorZ);
			go.transform.localScale = scale;
		}
	}
	
	public static void ClearCursor()
	{
		Transform tm = mInstance.m_cursorRoot.transform;
		int count = tm.GetChildCount();
		for(int i=0;i<count;i++)
		{
			Transform tmoff = tm.GetChild(i);
			
			Object.Destroy(tmoff.gameObject);
		}
	}

}
