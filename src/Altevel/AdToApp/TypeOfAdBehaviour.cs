/*
 * Bit flags for ad behaviour: AutoShow is 1 and AutoHide is 2, so together they make 3.
 */
using UnityEngine;

namespace Altevel.AdToApp
{
	[System.Flags]
	public enum TypeOfAdBehaviour
	{
		AutoShow = 1,
		AutoHide = 1 << 1
	}
}
