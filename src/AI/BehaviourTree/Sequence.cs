/*
 * Behaviour tree sequence node deriving from RootNode; its Start and Update hooks are empty.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class Sequence : RootNode
	{
		void Start()
		{
		}

		void Update()
		{
		}

	}
}
