/*
 * Marker attribute with no members, placed on serialized fields such as status_.
 */
using UnityEngine;

public class ReadOnly : PropertyAttribute
{
}
