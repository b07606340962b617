using UnityEngine;

public class UIDragPanelContentsGrandFather : MonoBehaviour
{
	//search upward to find UIDraggablePanel, we should find it and pass it over
	
	// Reference to the drag panel
	public UIDraggablePanel draggablePanel;
	
	void Awake ()
	{
	}

	void Start ()
	{
		if (draggablePanel == null) {
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel> (gameObject);

			Transform parentTransform = draggablePanel.transform.parent;
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel> (parentTransform.gameObject);
		}
	}

	void OnPress (bool pressed)
	{
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null)
			draggablePanel.Press (pressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null) {
			draggablePanel.Drag ();
		}
	}
	
	void OnScroll (float delta)
	{
		if (enabled && gameObject.activeInHierarchy && draggablePanel != null) {
			draggablePanel.Scroll (delta);
		}
	}
}
