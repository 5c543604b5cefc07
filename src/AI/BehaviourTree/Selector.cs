/*
 * Behaviour tree selector node deriving from RootNode; its Start and Update hooks are empty.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class Selector : RootNode
	{
		void Start()
		{
		}

		void Update()
		{
		}

	}
}
