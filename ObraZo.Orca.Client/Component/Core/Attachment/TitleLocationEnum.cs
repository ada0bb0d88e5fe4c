/*
 * Two choices for placing an attachment title: inside or outside.
 */
namespace ObraZo.Orca.Client.Component.Core.Attachment
{
	public enum TitleLocationEnum
	{
		Inside,
		Outside
	}
}
