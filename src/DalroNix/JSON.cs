/*
 * Enums naming JSON value kinds and a float precision choice, double or single.
 */
namespace DalroNix
{
	public enum JObjectKind 
	{	Object, 
		Array, 
		String, 
		Number,
		Boolean,
		Null }		
	
	public enum FloatSize
	{	
		Double, 
		Single }		
}
