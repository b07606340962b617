/*
 * Frames one target object with a highlight sprite and an optional pointing arrow. setContent
 * stores the target, moves it to z -360 and keeps its old z, which OnDisable restores. Every
 * Update measures the target's absolute widget bounds and passes them to setBounds, which resizes
 * the sprite and places the arrow. Clicks on the sprite go to clickHandler and are then re-sent to
 * the target as OnClick and OnSingleClick.
 */
using UnityEngine;
using PrideRo;

public class FTEContentView : MonoBehaviour
{
	
	public UISprite hightLight;
	GameObject highLightObj=null;
	
	public GameObject arrow;
	public GameObject arrowRoot;
	public TweenPosition arrowTween;
	private Vector3 tweenup =new Vector3(0,10,0);
	private Vector3 tweendown =new Vector3(0,-10,0);
	private Vector3 tweenleft =new Vector3(-10,0,0);
	private Vector3 tweenright =new Vector3(10,0,0);
	
	public UISlicedSprite ssp;
	public UISprite sp;
	public TweenColor tc;
	public UIForwardEvents forwardEvents;
	
	public bool bBorder = true; //is show the effect frame
	
	public bool bChangeZ=true; //ischange the z order of the object when highlight
	float oldObjZ=0;
	
	
	/// <summary>
	/// expandRect_ and offsetRect_ stay zero unless bCanLick is true and the array is given. Only
	/// the first two elements of each array are read.
	/// </summary>
	Vector3 expandRect_=Vector3.zero;
	Vector3 offsetRect_=Vector3.zero;
	
	public UIEventListener.VoidDelegate clickHandler = null;
	
	public bool bCanLick=false;
	
	public bool bDrag=false;
	
	Vector3 flipright=new Vector3(0,180,0);
	Vector3 fliptop=new Vector3(0,180,270);
	Vector3 flipbottom=new Vector3(0,180,90);
	
	/// <summary>
	/// arrowDir chooses where the arrow sits. 0 means left or right, picked by screen side; 2 is
	/// top; -2 is bottom; any other negative is right; any other positive is left.
	/// </summary>
	public int arrowDir=0;
	
	public bool notTrigerGame=false;
	
	const float highLightObjZ=-360;
	
	public void Awake()
	{
		// The click listener is bound once here, so setContent can be called again without
		// rebinding.
		UIEventListener.Get(hightLight.gameObject).onClick = clickHint;
	}
	
	
	public void OnDisable()
	{
		if(highLightObj)
		{
			Vector3 lp=highLightObj.transform.localPosition;
			lp.z=oldObjZ;
			highLightObj.transform.localPosition=lp;
		}
	}
	
	/// <summary>
	/// obj must be non-null, because its transform is read at once. The old z is recorded even when
	/// bChangeZ is false, so OnDisable always writes back a valid value.
	/// </summary>
	public void setContent(GameObject obj, float[] expandRect, float[] offsetRect,string highlightSpriteName="fte_highLight")
	{
		highLightObj=obj;
		
		//change the z order of the highligtObj
		Vector3 lp=highLightObj.transform.localPosition;
		oldObjZ=lp.z;
		if(bChangeZ)
		{
			lp.z=highLightObjZ;
			highLightObj.transform.localPosition=lp;
		}
		
		if(bDrag){
			forwardEvents.target = highLightObj;
		}
		
		hightLight.gameObject.SetActive(bBorder);
		
		hightLight.spriteName =highlightSpriteName;
		// Example: expandRect {20,10} with bCanLick true gives expandRect_ (20,10,0).
		// Bounds.Expand adds that to the size, so the frame gets 10 wider on each side and 5
		// taller on each side.
		if(expandRect!=null&&bCanLick)
			expandRect_ = new Vector3(expandRect[0], expandRect[1], 0);
		else
			expandRect_ = Vector3.zero;
		
		if(offsetRect!=null&&bCanLick)
			offsetRect_ = new Vector3(offsetRect[0], offsetRect[1], 0);
		else
			offsetRect_ = Vector3.zero;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// While the sprite is 50 or narrower, the frame tween and both sprites are hidden.
		// FPSDisplay.SetTimeout(300) is then asked to show them again.
		if(hightLight.transform.localScale.x<=50f)
		{
			tc.gameObject.SetActive(false);
			ssp.alpha=0f;
			sp.alpha=0f;
			FPSDisplay.SetTimeout(300,()=>{
				
				ssp.alpha=1f;
				sp.alpha=1f;
				tc.gameObject.SetActive(true);
			}
			);
		}
		// The bounds are rebuilt every frame so the frame follows a target that moves or resizes.
		// The z is applied again in case other code reset it.
		if (highLightObj && highLightObj.activeInHierarchy) {
			Bounds vissiable =NGUIMath.CalculateAbsoluteWidgetBounds(highLightObj.transform);
			setBounds(vissiable);
			
			if(bChangeZ){
				Vector3 lp=highLightObj.transform.localPosition;
				lp.z=highLightObjZ;
				highLightObj.transform.localPosition=lp;
			}
		}
	}

	/// <summary>
	/// Clicks are ignored unless bCanLick is true. clickHandler runs before the target is messaged.
	/// DontRequireReceiver keeps targets without these methods from raising errors.
	/// </summary>
	private void clickHint(GameObject obj)
	{
		if(!bCanLick)return;
		clickHandler(obj);
		if(!notTrigerGame){
			highLightObj.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			highLightObj.SendMessage("OnSingleClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	public void setBounds(Bounds bound)
	{
		Vector3 min=bound.min;
		Vector3 max=bound.max;
		// The world-space corners are turned into this view's parent space, and the offset is
		// added to both corners, so the box shifts without changing size.
		min = transform.parent.InverseTransformPoint(min)+offsetRect_;
		max = transform.parent.InverseTransformPoint(max)+offsetRect_;
		bound.SetMinMax(min, max);
		bound.Expand(expandRect_);

		// Example: a target spanning x -100..100 and y 0..50, with zero offset and expand (20,10),
		// gives centre (0,25). Its size is (220,60), so the sprite scale becomes (220,60,1).
		hightLight.transform.localPosition = new Vector3(bound.center.x, bound.center.y, 0);
		hightLight.transform.localScale = new Vector3(bound.size.x, bound.size.y, 1);
		//show arrow
		arrowRoot.SetActive(bCanLick);
	
		if(bCanLick)
		{
				//arrow
			if(arrowDir==0){
				Vector3 p =MainContainer._instance.rootCamera.transform.position;
				if( hightLight.transform.position.x>p.x){
					arrowRoot.transform.localPosition = new Vector3(bound.center.x-bound.size.x*0.5f,bound.center.y,0);
					arrow.transform.localEulerAngles=Vector3.zero;
				}
				else{
					arrowRoot.transform.localPosition = new Vector3(bound.center.x+bound.size.x*0.5f,bound.center.y,0);
					arrow.transform.localEulerAngles=flipright;
				}
			}
			else if(arrowDir==2)
			{
				arrowRoot.transform.localPosition = new Vector3(bound.center.x,bound.center.y+bound.size.y*0.5f,0);
				arrow.transform.localEulerAngles=fliptop;
				arrowTween.from=tweenup;
				arrowTween.to=tweendown;
			}else if(arrowDir==-2){
				arrowRoot.transform.localPosition = new Vector3(bound.center.x,bound.center.y-bound.size.y*0.5f,0);
				arrow.transform.localEulerAngles=flipbottom;
				arrowTween.from=tweenup;
				arrowTween.to=tweendown;
			}else if(arrowDir<0){
				arrowRoot.transform.localPosition = new Vector3(bound.center.x+bound.size.x*0.5f,bound.center.y,0);
				arrow.transform.localEulerAngles=flipright;
				arrowTween.from=tweenleft;
				arrowTween.to=tweenright;
			}
			else{
				arrowRoot.transform.localPosition = new Vector3(bound.center.x-bound.size.x*0.5f,bound.center.y,0);
				arrow.transform.localEulerAngles=Vector3.zero;
				arrowTween.from=tweenleft;
				arrowTween.to=tweenright;
			}
		}
	}
}
