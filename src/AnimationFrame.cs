/*
 * Serializable pairing of a sprite with a frame count that defaults to one.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationFrame
{
	public Sprite sprite;
	public long   frame = 1;
}
