using UnityEngine;

public class StateMachine : MonoBehaviour
{
	void Awake()
	{
	}

	void Update()
	{
	}
}
