/*
 * Two positioning modes for an element: Fixed or Absolute.
 */
namespace ObraZo.Orca.Client.EnumDefintion
{
	public enum ElementPosition
	{
		Fixed,
		Absolute
	}
}
