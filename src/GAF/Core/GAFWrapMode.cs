/*
 * Defines two wrap modes, Once and Loop, valued zero and one.
 */
namespace GAF.Core
{
	public enum GAFWrapMode
	{
		Once,
		Loop
	};
}
