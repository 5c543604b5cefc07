/*
 * Behaviour tree decorator node deriving from RootNode; its Start and Update hooks are empty.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class Decorator : RootNode
	{
		void Start()
		{
		}

		void Update()
		{

		}
	}
}
