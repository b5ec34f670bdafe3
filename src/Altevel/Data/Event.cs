/*
 * Generic delegate shapes for events whose first parameter is the sender, followed by zero to four
 * typed arguments.
 */
namespace Altevel.Data
{
	public delegate void TypedEventHandler<in TSender>(TSender sender);
	public delegate void TypedEventHandler<in TSender, in TArgs>(TSender sender, TArgs args);
	public delegate void TypedEventHandler<in TSender, in TArgs0, in TArgs1>(TSender sender, TArgs0 args0, TArgs1 args1);
	public delegate void TypedEventHandler<in TSender, in TArgs0, in TArgs1, in TArgs2>(TSender sender, TArgs0 args0, TArgs1 args1, TArgs2 args2);
	public delegate void TypedEventHandler<in TSender, in TArgs0, in TArgs1, in TArgs2, in TArgs3>(TSender sender, TArgs0 args0, TArgs1 args1, TArgs2 args2, TArgs3 args3);
	/// <summary>
	/// The ref variants pass their arguments by reference, so a handler can change values that the
	/// raiser reads back after invoking; those argument type parameters cannot be marked in,
	/// because ref parameters must stay invariant.
	/// </summary>
	public delegate void TypedRefEventHandler<in TSender, TArgs>(TSender sender, ref TArgs args);
	public delegate void TypedRefEventHandler<in TSender, TArgs0, TArgs1>(TSender sender, ref TArgs0 args0, ref TArgs1 args1);
	public delegate void TypedRefEventHandler<in TSender, TArgs0, TArgs1, TArgs2>(TSender sender, ref TArgs0 args0, ref TArgs1 args1, ref TArgs2 args2);
	public delegate void TypedRefEventHandler<in TSender, TArgs0, TArgs1, TArgs2, TArgs3>(TSender sender, ref TArgs0 args0, ref TArgs1 args1, ref TArgs2 args2, ref TArgs3 args3);
}
