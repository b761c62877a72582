/*
 * Four-value enum naming a value kind: int, float, string, bool.
 */
namespace Tilemaps
{
	public enum ParamType
	{
		Int,
		Float,
		String,
		Bool
	}
}
