/*
 * Generic ScriptableObject base whose type parameter is the derived class itself, so Setup returns
 * that type; each method here is empty or returns null.
 */
using UnityEngine;

namespace External
{
	public abstract class ContainerBase<T> : ScriptableObject where T : ContainerBase<T>, new()
	{
		protected ContainerBase() { }

		public static void Create()
		{
		}

		public static T Setup()
		{
			return null;
		}

		public virtual string AssetFilePath()
		{
			return null;
		}
	}
}
