/*
 * Base for pooled list items; CommonList sets or clears the handler by SendMessage and calls
 * SetContent.
 */
using ValnoVia.Core;
using UnityEngine;

public class CommonListItem : MonoBehaviour 
{
	protected IActionHandler handler;
	public virtual void SetContent(object data)
	{
		
	}

	protected void SetAction(IActionHandler ac)
	{
		handler = ac;
	}

	protected void ClearAction()
	{
		handler = null;
	}
}
