/*
 * Every frame, copies Alpha into the colour alpha of each listed sprite, skipping sprites whose
 * alpha already equals it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
public class SpriteAlphaSetter : MonoBehaviour {	
	
	public List<tk2dBaseSprite> BaseSpriteList;
	
	public float Alpha = 1f;
	protected void Update()
	{
		foreach(tk2dBaseSprite t in BaseSpriteList)
		{
		    if (Mathf.Abs(Alpha - t.color.a) < float.Epsilon)
		        continue;
		
		    Color c = t.color;
		    c.a = Alpha;
		    t.color = c;
		}
	}
}
