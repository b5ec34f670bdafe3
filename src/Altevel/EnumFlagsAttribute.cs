namespace Altevel
{
	using UnityEngine;

	/// <summary>
	/// Shows an enum field as flags in the inspector; its drawer is editor-only.
	/// </summary>
	public class EnumFlagsAttribute : PropertyAttribute
	{
	}
}
