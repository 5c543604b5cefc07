/*
 * DontDestroyOnLoadObject subclass with a serialized ad unit id container and an empty Awake.
 */
using Firebase.Messaging;
using UnityEngine;

public class PartyTrackManager : DontDestroyOnLoadObject
{
	[SerializeField] AdUnitIdContainer unit_id_container_;

	void Awake()
	{
	}
}
