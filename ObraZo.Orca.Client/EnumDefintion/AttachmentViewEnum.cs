/*
 * Display modes for attachments; Normal is explicitly zero, so it is the default value.
 */
namespace ObraZo.Orca.Client.EnumDefintion
{
	public enum AttachmentViewEnum : byte
	{
		Normal = 0,
		Slim
	}
}
