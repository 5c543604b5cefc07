/*
 * MonoBehaviour base for the behaviour tree node classes, with empty Start and Update hooks.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class RootNode : MonoBehaviour
	{
		void Start()
		{
		}

		void Update()
		{

		}

	}
}
