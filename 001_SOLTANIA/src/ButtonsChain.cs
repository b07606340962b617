using UnityEngine;

// A chain of buttons that the home screen's lead avatar folds out and back in.
public class ButtonsChain : MonoBehaviour
{
	public TweenPosition ani;
	private bool opened = false;

	public void Switch()
	{
		opened = !opened;
		ani.Play(opened);
	}
}
