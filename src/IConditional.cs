/*
 * MonoBehaviour with empty Start and Update hooks.
 */
using UnityEngine;

public class IConditional : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
