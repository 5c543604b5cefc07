/*
 * Behaviour tree action node deriving from RootNode; its Start and Update hooks are empty.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class Action : RootNode
	{
		void Start()
		{
		}

		void Update()
		{
		}

	}
}
