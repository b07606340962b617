/*
 * Moves a group of objects as one: each tween update adds the tween's current position to every
 * target's starting local position, so the group shifts while keeping its own layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniformTweenPosition : TweenPosition
{
	public List<GameObject> Targets;
	/// <summary>
	/// Matched to Targets by index and filled only in Awake and AddTarget, so the two lists must
	/// grow together.
	/// </summary>
	private List<Vector3> OriginalPos;

	// Use this for initialization
	void Awake () {
		if (OriginalPos == null) {
			OriginalPos = new List<Vector3>();
		}
		OriginalPos.Clear();
		foreach (var target in Targets) {
			OriginalPos.Add(target.transform.localPosition);
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		base.OnUpdate(factor, isFinished);
		UpdateTargets();
	}

	protected void UpdateTargets() {
		int i = 0;
		Vector3 pos = this.position;
		foreach (var target in Targets) {
			var targetPos = pos + OriginalPos[i];
			target.transform.localPosition = targetPos;
			++i;
		}
	}

	public void AddTarget(GameObject obj) {
		Targets.Add(obj);
		if (OriginalPos == null) {
			OriginalPos = new List<Vector3>();
		}
		OriginalPos.Add(obj.transform.localPosition);
	}


}
