/*
 * Makes its button answer the escape (back) key: while enabled and active it is registered with
 * EscapeResponseManager, which sends it "OnClick" when the key is pressed.
 */
using UnityEngine;

public class EscapeResponseButton : MonoBehaviour
{
	private int mPriority;
	private int mSubPriority;

	public int priority
	{
		get { return mPriority; }
		set { mPriority = value; Register(); }
	}

	public int subPriority
	{
		get { return mSubPriority; }
		set { mSubPriority = value; Register(); }
	}

	void OnEnable()
	{
		Register();
	}

	void OnDisable()
	{
		EscapeResponseManager.UnRegisterResponse(gameObject);
	}

	private void Register()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		// Registering again replaces the entry, so a changed priority takes effect at once.
		EscapeResponseManager.UnRegisterResponse(gameObject);
		EscapeResponseManager.RegisterResponse(gameObject, "OnClick", mPriority, mSubPriority);
	}
}
