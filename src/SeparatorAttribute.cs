using UnityEngine;

/// <summary>
/// インスペクタの区切り線
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
	public readonly float height;

	public SeparatorAttribute(float height = 1, int order = 0)
	{
		this.height = height;
		// order comes from PropertyAttribute and sets which drawer runs first on a field.
		this.order = order;
	}
}
