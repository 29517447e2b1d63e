namespace Belsavel.Core
{
	/// <summary>
	/// Where the images of the older content live on the content server.
	/// </summary>
	public static class LegacyImageUtils
	{
		/// <summary>
		/// The address of a cross-promotion quest's thumbnail.
		/// </summary>
		public static string CrossPromoQuestThumbnailImageUrlWithFileName(string fileName)
		{
			return DownloadManager.Instance.BaseUrl + "/crosspromo/quests/" + fileName;
		}
	}
}
