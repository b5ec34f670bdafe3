/// <summary>
/// Text colour states, where Default, Higlight and Pressed are 0, 1 and 2, and All is 4.
/// </summary>
public enum TextColorTansition
{
	Default,
	Higlight,
	Pressed,
	All = 4
}
