namespace ObraZo.Orca.Client.Infrastructure.Constant
{
	/// <summary>
	/// Builds the addresses of public detail pages from their route templates.
	/// </summary>
	public static class PageUrlConstants
	{
		/// <summary>
		/// Fills a template such as "/knowledge-base/detail/{IndexId:long}/{title?}" with the item's
		/// index id and its title, the title made fit for a path segment.
		/// </summary>
		public static string GetSectionDefaultDetailByIndexId(string url, long indexId, string title)
		{
			var slug = string.Join("-", (title ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries));
			return url.Replace("{IndexId:long}", indexId.ToString()).Replace("{title?}", Uri.EscapeDataString(slug));
		}

		public static string GetSectionPhotoGalleryDetailByIndexId(long indexId, string title)
			=> GetSectionDefaultDetailByIndexId("/photo-gallery/{IndexId:long}/{title?}", indexId, title);

		public static string GetCustomUniversityDetail(Guid universityId) => $"/admin/university-detail/{universityId}";

		// News and articles have no public pages in this client; their addresses follow the
		// knowledge base's pattern.
		public static string GetSectionKnowledgeBaseDetail(Guid id) => $"/knowledge-base/{id}";

		public static string GetSectionNewsDetail(Guid id) => $"/news/{id}";

		public static string GetSectionArticleDetail(Guid id) => $"/article/{id}";

		public static string GetSectionArticleDetailByIndexId(long indexId, string title)
			=> GetSectionDefaultDetailByIndexId("/article/detail/{IndexId:long}/{title?}", indexId, title);
	}
}
