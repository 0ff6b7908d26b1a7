using UnityEngine;

namespace AnimationOrTween
{
/// <summary>
/// Describes how and when the tweens will be triggered.
/// </summary>
public enum Trigger
{
	/// <summary>
	/// Zero, so a Trigger field left unset means click. Every value is set explicitly, so
	/// reordering the members does not change the stored numbers.
	/// </summary>
	OnClick = 0,
    /// <summary>
    /// Play the forward animation when hovered, the reverse when un-hovered.
    /// </summary>
	OnHover = 1,
    /// <summary>
    /// Play the forward animation when pressed down, the reverse when released.
    /// </summary>
	OnPress = 2,
    /// <summary>
    /// Play the forward animation when hovered, and do nothing when un-hovered.
    /// </summary>
	OnHoverTrue = 3,
    /// <summary>
    /// Play the reverse animation when un-hovered, and do nothing when hovered.
    /// </summary>
	OnHoverFalse = 4,
    /// <summary>
    /// Play the forward animation when pressed, and do nothing when released.
    /// </summary>
	OnPressTrue = 5,
    /// <summary>
    /// Play the reverse animation when released, and do nothing when pressed.
    /// </summary>
	OnPressFalse = 6,
    /// <summary>
    /// Play the forward animation when checked, the reverse when un-checked.
    /// </summary>
	OnActivate = 7,
    /// <summary>
    /// Play the forward animation when checked, and do nothing when un-checked.
    /// </summary>
	OnActivateTrue = 8,
    /// <summary>
    /// Play the reverse animation when un-checked, and do nothing when checked.
    /// </summary>
	OnActivateFalse = 9,
}
}
