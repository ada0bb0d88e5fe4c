namespace ObraZo.Orca.UI.Common.Utility;

public static class WebAssistant
{
    /// <summary>
    /// The thumbnail sits beside the image with "_thumb" before the extension, e.g.
    /// "files/a/photo.jpg" gives "files/a/photo_thumb.jpg".
    /// </summary>
    public static string GetThumbnailUrl(string imageUrl)
    {
        if (string.IsNullOrWhiteSpace(imageUrl))
            return imageUrl;

        var dotIndex = imageUrl.LastIndexOf('.');
        // A dot before the last slash belongs to a folder or host name, not to the file.
        if (dotIndex < 0 || dotIndex < imageUrl.LastIndexOf('/'))
            return imageUrl + "_thumb";

        return imageUrl[..dotIndex] + "_thumb" + imageUrl[dotIndex..];
    }
}
