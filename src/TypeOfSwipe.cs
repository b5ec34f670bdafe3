using UnityEngine;

/// <summary>
/// Type of swipe.
/// </summary>
public enum TypeOfSwipe
{
	/// <summary>
	/// None is the default value, meaning no swipe was detected.
	/// </summary>
	None,
	Up,
	Down,
	Left,
	Right
}
