/*
 * Contract for a key-value pair whose key and value are read back as untyped objects.
 */
namespace Altevel.Data
{
	public interface IPair
	{
		object GetKey();

		object GetValue();
	}
}
