/*
 * ScriptableObject holding background music and an array of push sound effects that PushSE
 * indexes; both Setup overloads do nothing or return null.
 */
using System;
using UnityEngine;

namespace Container
{
	[Serializable]
	public class AudioContainer : ScriptableObject
	{
		public AudioClip   bgm;
		public AudioClip[] push_se;

		public static void Setup(ref AudioContainer container)
		{
		}

		public static AudioContainer Setup()
		{
			return null;
		}
	}
}
