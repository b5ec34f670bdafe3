/*
 * Serializable four-sided float inset, holding top, left, bottom and right values.
 */
using System;

namespace Altevel.AdToApp
{
	[Serializable]
	public struct Margin {
		public float Top;
		public float Left;
		public float Bottom;
		public float Right;
	}
}
