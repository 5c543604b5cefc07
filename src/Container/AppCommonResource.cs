/*
 * ScriptableObject holding a shared font; one Setup overload is empty and the other returns null.
 */
using UnityEngine;

namespace Container
{
	public class AppCommonResource : ScriptableObject
	{
		public Font font;

		public static void Setup(ref AppCommonResource container)
		{
		}

		public static AppCommonResource Setup()
		{
			return null;
		}
	}
}
