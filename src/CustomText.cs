using UnityEngine.UI;

/// <summary>
/// Behaves exactly as Text; StageItem's stage_number field accepts only this type.
/// </summary>
public class CustomText : Text
{
}
