/*
 * Keeps the bomb and knife effects stopped from wake-up until Play starts both together.
 */
using UnityEngine;
using System.Collections;

public class AniAttack : MonoBehaviour
{
	public EffectObject ani_bomb = null;
	public EffectObject ani_knife = null;

	void Awake()
	{
		if (ani_bomb != null)
		{
			ani_bomb.Stop();
		}
		if (ani_knife != null)
		{
			ani_knife.Stop();
		}
	}
	
	void Start()
	{
	}

	public void Play()
	{
		// Both fields must be assigned here, since Play has no null check.
		ani_bomb.Play();
		ani_knife.Play();
	}

	public IEnumerator PlayAni()
	{
		yield return new WaitForSeconds(0.125f);
	}
}
