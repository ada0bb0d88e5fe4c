/*
 * Choices for where an attachment hint appears relative to the list, or for hiding it.
 */
namespace ObraZo.Orca.Client.Component.Core.Attachment
{
	public enum HintPositionEnum : byte
	{
		ShowAtBottomOfList,
		ShowAtTopOfList,
		DontShow
	}
}
