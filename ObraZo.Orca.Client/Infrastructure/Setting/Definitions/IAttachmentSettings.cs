namespace ObraZo.Orca.Client.Infrastructure.Setting.Definitions
{
	public interface IAttachmentSettings
	{
		public string AcceptFormat { set; get; }
		public int MaxFileSize { set; get; }
	}

	/// <summary>
	/// An input that takes one file; it needs only the base limits.
	/// </summary>
	public interface ISingleAttachmentSettings : IAttachmentSettings
	{
	}

	/// <summary>
	/// Count is a byte, so it is limited to 0–255.
	/// </summary>
	public interface IMultipleAttachmentSettings : IAttachmentSettings
	{
		public byte Count { set; get; }
	}

	/// <summary>
	/// Inherits AcceptFormat and MaxFileSize, so photo limits add to the base limits and do not
	/// replace them.
	/// </summary>
	public interface IPhotoAttachmentSettings : IAttachmentSettings
	{
		public int MaxPhotoWidth { set; get; }
		public bool CreateThumbnail { set; get; }
		public int ThumbnailWidth { set; get; }
		public int ThumbnailHeight { set; get; }
		public bool Watermark { set; get; }

	}
}
