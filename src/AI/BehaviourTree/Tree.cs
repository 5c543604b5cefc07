/*
 * MonoBehaviour with no members, declared alongside the behaviour tree node classes.
 */
using UnityEngine;

namespace AI.BehaviourTree
{
	public class Tree : MonoBehaviour
	{
	}
}
