/*
 * Supplies the gallery, file-manager and document-manager labels as one more part of the static
 * DataDictionary class. Each property returns a constant literal through an expression body, so
 * there is no field, cache or initialisation to manage. The text can change only by editing this
 * source. Some keys here, such as Title, Category and All, are generic words that any page reading
 * the class can use.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the photo and video galleries, the file manager and the document manager.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string All => "All";
        public static string Attachment => "Choose a file";
        public static string Category => "Category";
        public static string Class => "Class";
        public static string CoverAttachmentLabel => "Cover image";
        public static string CoverLabel => "Cover";
        public static string DirectLink => "Direct link";
        public static string Document => "Documents";
        public static string DocumentEnum => "Document type";
        public static string DocumentManager => "Documents of each type, with their files";
        public static string DocumentManagerArchive => "Document archive";
        public static string EventDate => "Event date";
        public static string Example => "Example";
        public static string Explanation => "Explanation";
        public static string File => "File";
        public static string FileAttachmentLabel => "File";
        /// <summary>
        /// The five FileExplorerExplanation keys are numbered, not named. Keys 1 to 4 describe
        /// widths, from a quarter up to the full width, while key 5 describes a padding scale of 1
        /// to 5. So the number in a key's name does not always stand for the same kind of value.
        /// </summary>
        public static string FileExplorerExplanation1 => "A quarter of the width";
        public static string FileExplorerExplanation2 => "Half of the width";
        public static string FileExplorerExplanation3 => "Three quarters of the width";
        public static string FileExplorerExplanation4 => "The full width";
        public static string FileExplorerExplanation5 => "Padding, from 1 (least) to 5 (most)";
        public static string FileManager => "File manager";
        public static string FileManagerArchive => "File archive";
        public static string FileManagerDesc => "Files kept for the portal's pages, each with a code to refer to it by";
        public static string Guide => "Guide";
        public static string Number => "Number";
        public static string PhotoAttachmentLabel => "Photos";
        public static string PhotoGallery => "Photo gallery";
        public static string PhotoGalleryDesc => "Photo albums, each with a cover and its photos";
        public static string PhotosLabel => "Photos";
        public static string Row => "Row";
        public static string SearchExpression => "Search";
        public static string SearchNotFound => "Nothing was found.";
        public static string SearchResult => "Search result";
        public static string SelectCategory => "Choose a category";
        public static string SelectCover => "Choose a cover image";
        public static string SelectPhoto => "Choose photos";
        public static string SelectVideo => "Choose a video";
        /// <summary>
        /// SeoBrandName and SeoSiteName are separate literals, and neither is built from the other.
        /// Changing the brand means editing both.
        /// </summary>
        public static string SeoBrandName => "ObraZo Orca";
        public static string SeoSiteName => "ObraZo Orca portal";
        public static string Tags => "Tags";
        public static string Title => "Title";
        public static string VideoGallery => "Video gallery";
        public static string VideoGalleryDesc => "Videos, uploaded or from Aparat, each with a cover";
        /// <summary>
        /// WebLink labels only an id, not a full address, and its tooltip says the id replaces an
        /// upload. Change the two texts together.
        /// </summary>
        public static string WebLink => "Aparat video id";
        public static string WebLinkTooltip => "The id in the video's Aparat address; give it instead of uploading a video.";
    }
}
