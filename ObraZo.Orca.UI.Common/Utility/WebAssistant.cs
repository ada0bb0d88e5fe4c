using ObraZo.Orca.UI.Common.EnumDefintion;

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

    /// <summary>
    /// The icon of a file's type: iconPath with "[TYPE]" replaced by the type's icon name, e.g.
    /// "a/report.docx" with "img/filetypes/small/[TYPE].png" gives "img/filetypes/small/word.png".
    /// </summary>
    public static string GetIconUrlByPath(string path, string iconPath)
    {
        var type = System.IO.Path.GetExtension(path ?? "").TrimStart('.').ToLowerInvariant() switch
        {
            "jpg" or "jpeg" or "png" or "gif" or "bmp" or "ico" => "image",
            "htm" or "html" => "html",
            "xml" => "xml",
            "txt" => "text",
            "pdf" => "pdf",
            "doc" or "docx" => "word",
            "xls" or "xlsx" => "excel",
            "ppt" or "pps" or "pptx" or "ppsx" => "powerpoint",
            "mdb" or "accdb" => "access",
            "vsd" => "visio",
            "zip" => "zip",
            "mp4" or "mov" or "wmv" or "avi" => "video",
            _ => "unknown",
        };
        return iconPath.Replace("[TYPE]", type);
    }

    #region Attachment checks

    public static bool IsFileHaveContent(long size) => size > 0;

    /// <summary>
    /// Whether a file of size bytes stays within limit, the limit written in unit.
    /// </summary>
    public static bool IsFileSizeLimitAllowed(long size, int limit, FileSizeUnitEnum unit) => size <= limit * UnitBytes(unit);

    /// <summary>
    /// Whether the file's extension is one of acceptFormat's, e.g. ".jpg,.jpeg,.png".
    /// </summary>
    public static bool IsAllowedFileExtension(string fileName, string acceptFormat)
    {
        var extension = System.IO.Path.GetExtension(fileName ?? "");
        return extension != "" && (acceptFormat ?? "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            .Any(x => string.Equals(x, extension, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The accepted types as a reader knows them, e.g. ".jpg,.jpeg,.png" gives "JPG, JPEG, PNG".
    /// </summary>
    public static string GetWellknownFileType(string acceptFormat)
        => string.Join(", ", (acceptFormat ?? "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
            .Select(x => x.TrimStart('.').ToUpperInvariant()));

    public static double GetFileSizeInMegabytes(int size, FileSizeUnitEnum unit) => size * (double)UnitBytes(unit) / (1024 * 1024);

    private static long UnitBytes(FileSizeUnitEnum unit) => unit switch
    {
        FileSizeUnitEnum.KiloByte => 1024,
        FileSizeUnitEnum.MegaByte => 1024 * 1024,
        _ => 1,
    };

    #endregion
}
