/*
 * Scales a group of objects as one: each tween update multiplies the tween's current scale,
 * component by component, by every target's starting local scale, so a tween value of (2,2,1)
 * doubles each target's own width and height.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniformTweenScale : TweenScale
{
	public List<GameObject> Targets;
	/// <summary>
	/// Matched to Targets by index and recorded only in Awake and AddTarget.
	/// </summary>
	private List<Vector3> OriginalScale;

	void Awake() {
		if (OriginalScale == null) {
			OriginalScale = new List<Vector3>();
		}
		OriginalScale.Clear();
		foreach (var target in Targets) {
			OriginalScale.Add(target.transform.localScale);
		}
	}

	void Start () {
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		base.OnUpdate(factor, isFinished);
		UpdateTargets();
	}

	protected void UpdateTargets() {
		// A target destroyed since (an achievement entry's old rewards) leaves with its scale.
		for (int k = Targets.Count - 1; k >= 0; --k) {
			if (Targets[k] == null) {
				Targets.RemoveAt(k);
				OriginalScale.RemoveAt(k);
			}
		}
		int i = 0;
		Vector3 scale = this.scale;
		foreach (var target in Targets) {
			Vector3 newScale = scale;
			newScale.Scale(OriginalScale[i]);
			target.transform.localScale = newScale;
			++i;
		}
	}

	public void AddTarget(GameObject obj) {
		Targets.Add(obj);
		if (OriginalScale == null) {
			OriginalScale = new List<Vector3>();
		}
		OriginalScale.Add(obj.transform.localScale);
	}
}
