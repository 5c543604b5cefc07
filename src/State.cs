using UnityEngine;

public class State
{
}
