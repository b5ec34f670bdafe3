namespace Altevel.Data
{
	using System.Collections.Generic;

	/// <summary>
	/// A dictionary that Utils.HashList fills and hands back through a Dictionary reference.
	/// </summary>
	public class XDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
