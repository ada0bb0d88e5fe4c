/*
 * Renders a single-file upload box that validates a chosen file, loads it as base64 into the bound
 * AttachmentData, and previews it either as the image itself or as a type icon. Rendering has two
 * modes, chosen by imageUrl. When imageUrl is non-null, the box shows a stored file with a delete
 * button wired to RemoveAttachment. Otherwise it shows a file input whose change event runs
 * OnFileSelected, plus a reset button wired to Reset. OnInitialized must succeed first, because it
 * reads the accepted extensions and size limit from AttachmentSettings and picks the starting mode
 * from Attachment.Data. Each handler changes Attachment in place, moves its Status, and reports it
 * through OnAttachmentUpdated.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Common.Utility;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.IO;
using System.Threading.Tasks;
using Tewr.Blazor.FileReader;

namespace ObraZo.Orca.Client.Component.Core.Attachment
{
    public class InputAttachment : ComponentBase
    {
        // Dependancy Injection Section Start
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject] private IFileReaderService fileReaderService { get; set; }
        [Inject] private WebAppSetting WebAppSetting { get; set; }
        // Dependancy Injection Section End

        [Parameter]
        public string Id { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public AttachmentData Attachment { get; set; }
        [Parameter]
        public ISingleAttachmentSettings AttachmentSettings { get; set; }
        [Parameter]
        public bool SlimDesign
        {
            get { return slimDesign; }
            set
            {
                // When the site-wide forced setting is on, the parent's value is ignored and the
                // configured slim flag wins. Either way slimClass is refreshed here, so the render
                // reads the CSS class rather than the flag.
                if (WebAppSetting.GeneralAttachment.InputAttachmentForcedSetting)
                {
                    if (WebAppSetting.GeneralAttachment.InputAttachmentSlimDesign) // forced slim
                        slimDesign = true;
                    else
                        slimDesign = false;
                }
                else
                    slimDesign = value;
                slimClass = slimDesign ? "slim" : "";
            }
        }
        [Parameter]
        public TitleLocationEnum TitleLocation { get; set; }
        [Parameter]
        public bool IsRequired { get; set; }
        /// <summary>
        /// Raised after each change to Attachment made by OnFileSelected, Reset or
        /// RemoveAttachment, always passing the instance that was changed.
        /// </summary>
        [Parameter]
        public EventCallback<AttachmentData> OnAttachmentUpdated { get; set; }
        [Parameter]
        public bool ShowLoading { get; set; } = true;
        [Parameter]
        public string LoadingBgCssClass { get; set; } = "";

        // Local Variables and Constants
        private const string cBgStyle = "data:image/jpeg;base64,";
        /// <summary>
        /// Used only with type icons, so the icon scales to fit the box; image previews leave
        /// imgBgSize empty.
        /// </summary>
        private const string cBgSize = "background-size:contain !important;";

        /// <summary>
        /// True while OnFileSelected runs; together with ShowLoading it adds the striped progress
        /// overlay.
        /// </summary>
        private bool inProgress;
        /// <summary>
        /// A non-null value switches BuildRenderTree to the stored-file view. It is set only when
        /// Attachment.Data starts with the configured UrlBasePath, and it is cleared by an upload
        /// or by RemoveAttachment.
        /// </summary>
        private string imageUrl;
        /// <summary>
        /// Background source for the upload view: the uploaded file's base64 when it is an image,
        /// otherwise the icon path chosen by SetUI.
        /// </summary>
        private string fileContentBase64;
        /// <summary>
        /// Holds the data-URI prefix placed before fileContentBase64 for images; empty for icons.
        /// </summary>
        private string imgBgStyle;
        private string imgBgSize;
        /// <summary>
        /// Hides the reset button until a file has been loaded.
        /// </summary>
        private string removeButtonClass = "d-none";
        /// <summary>
        /// Holds one of "", is-required, has-error, has-warning or has-success, appended to the
        /// upload box's classes.
        /// </summary>
        private string stateClass = "";
        /// <summary>
        /// Text of the label tied to the file input: Title when TitleLocation is Inside, or the
        /// outcome message of the last upload.
        /// </summary>
        private string insideLabel = "";
        private string slimClass = "";
        private bool slimDesign;
        private string acceptExtensions = "";
        private int maxFileSize;
        private string progressClass = "";

        /// <summary>
        /// Captured during render and read by OnFileSelected to reach the browser's selected files,
        /// so a file can only be read once the input has rendered.
        /// </summary>
        ElementReference inputElement;

        protected override void OnInitialized()
        {
            // A generated Id keeps the input and its label's for attribute paired when the parent
            // supplies none.
            if (Id == null)
                Id = Utilities.GetSmallUniqueId();

            if (TitleLocation == TitleLocationEnum.Inside)
                insideLabel = Title;
            if (AttachmentSettings != null)
            {
                acceptExtensions = AttachmentSettings.AcceptFormat;
                maxFileSize = AttachmentSettings.MaxFileSize;
            }

            // The forced slim check is repeated here because the SlimDesign setter only runs when
            // the parent passes that parameter.
            if (WebAppSetting.GeneralAttachment.InputAttachmentForcedSetting)
            {
                if (WebAppSetting.GeneralAttachment.InputAttachmentSlimDesign) // forced slim
                    SlimDesign = true;
                else
                    SlimDesign = false;
            }

            // Fails fast so the component never renders without limits. A null AttachmentSettings
            // leaves both values unset, so it also throws here.
            if (string.IsNullOrEmpty(acceptExtensions))
                throw new ArgumentException("InputAttachment: Acceptable Extension Not Set!");
            if (maxFileSize == 0)
                throw new ArgumentException("InputAttachment: Max File Size Limit Not Set!");

            // Derives a bg-<theme> class from the default progress theme named in the skin
            // settings.
            if (string.IsNullOrEmpty(LoadingBgCssClass))
            {
                var themeType = SkinHelper.GetThemeTypeByThemeName(WebAppSetting.SkinSettings.ProgressDefaultTheme);
                progressClass = $"bg-{themeType.GetThemeClassByThemeType()}";
            }

            // Existing data picks the starting mode. A value under UrlBasePath is a stored file
            // shown by URL; anything else is treated as base64 content and previewed using
            // Attachment.Extension.
            if (!string.IsNullOrEmpty(Attachment?.Data))
            {
                if (Attachment.Data.StartsWith(WebAppSetting.GeneralAttachment.UrlBasePath))
                {
                    imageUrl = Attachment.Data;
                    SetUI(true);
                }
                else
                {
                    SetUI(false);
                }
            }
            else if (IsRequired)
                stateClass = "is-required";
        }
        protected async Task OnFileSelected()
        {
            // Set before any await so the overlay shows while the file is read. It is cleared
            // after the catch, so it also resets when reading fails.
            inProgress = true;
            try
            {
                var files = await fileReaderService.CreateReference(inputElement).EnumerateFilesAsync();
                // Files are checked in order. A failed check sets an error label and skips that
                // file; if several files are chosen, the last one that passes overwrites
                // Attachment.
                foreach (var file in files)
                {
                    // Clearing here means a rejected file also blanks the previous preview.
                    fileContentBase64 = "";
                    stateClass = "";

                    var fileInfo = await file.ReadFileInfoAsync();

                    // Checks run in this order, each with its own message: empty file, larger than
                    // maxFileSize in the configured unit, then a disallowed extension.
                    if (!WebAssistant.IsFileHaveContent(fileInfo.Size))
                    {
                        stateClass = "has-error";
                        insideLabel = SystemMessages.Message2103;
                        continue;
                    }

                    if (!WebAssistant.IsFileSizeLimitAllowed(fileInfo.Size, maxFileSize, WebAppSetting.GeneralSettings.FileSizeUnit))
                    {
                        stateClass = "has-error";
                        insideLabel = SystemMessages.Message2104;
                        continue;
                    }

                    if (!WebAssistant.IsAllowedFileExtension(fileInfo.Name, acceptExtensions))
                    {
                        stateClass = "has-error";
                        insideLabel = SystemMessages.Message2105;
                        continue;
                    }

                    // The loop keeps reading until the buffer is full, because one ReadAsync may
                    // return fewer bytes than requested; a zero-byte read ends it early.
                    using (var stream = await file.OpenReadAsync())
                    {
                        byte[] imageBytes = new byte[stream.Length];
                        int totalRead = 0;
                        while (totalRead < imageBytes.Length)
                        {
                            int read = await stream.ReadAsync(imageBytes, totalRead, imageBytes.Length - totalRead);
                            if (read == 0)
                                break;
                            totalRead += read;
                        }
                        fileContentBase64 = Convert.ToBase64String(imageBytes);
                        Attachment.Data = fileContentBase64;
                        // Stores the extension without its dot and in lower case (Report.PDF gives
                        // pdf), matching the lower-case cases in SetUI.
                        Attachment.Extension = Path.GetExtension(fileInfo.Name).ToLower().Substring(1);

                        // Deleted becomes Replaced and Unchanged becomes New, while New and
                        // Replaced stay as they are. Reset undoes these two moves.
                        if (Attachment.Status == AttachmentStatusEnum.Deleted)
                            Attachment.Status = AttachmentStatusEnum.Replaced;
                        else if (Attachment.Status == AttachmentStatusEnum.Unchanged)
                            Attachment.Status = AttachmentStatusEnum.New;

                        // Clearing imageUrl forces the upload view, so the new preview is shown
                        // instead of the old stored file.
                        imageUrl = null;
                        removeButtonClass = "d-block";
                        // A second size threshold from the general settings marks accepted but
                        // large files with has-warning instead of has-success.
                        if (!WebAssistant.IsFileSizeLimitAllowed(fileInfo.Size, WebAppSetting.GeneralSettings.FileSizeLimitWarning, WebAppSetting.GeneralSettings.FileSizeUnit))
                        {
                            stateClass = "has-warning";
                            insideLabel = SystemMessages.Message2102;
                        }
                        else
                        {
                            stateClass = "has-success";
                            insideLabel = SystemMessages.Message2101;
                        }
                        SetUI(false);
                        await OnAttachmentUpdated.InvokeAsync(Attachment);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are swallowed. They are written to the console only when developer error
                // messages are enabled, and the handler then just clears inProgress.
                if (WebAppSetting.GeneralSettings.DeveloperErrorMessage)
                    Console.WriteLine(SystemMessages.Message9000, "InputAttachment", ex.Message);
            }
            inProgress = false;
        }
        protected async Task Reset()
        {
            // Invokes the JavaScript function resetElemet with this component's Id before the C#
            // state is cleared.
            await JSRuntime.InvokeVoidAsync("resetElemet", new[] { Id });
            Attachment.Data = "";
            fileContentBase64 = null;
            removeButtonClass = "d-none";
            stateClass = IsRequired ? "is-required" : "";
            if (TitleLocation == TitleLocationEnum.Inside)
                insideLabel = Title;
            else
                insideLabel = "";
            // Reverses the moves made by OnFileSelected (Replaced back to Deleted, New back to
            // Unchanged), so an upload followed by a reset leaves the original status.
            if (Attachment.Status == AttachmentStatusEnum.Replaced)
                Attachment.Status = AttachmentStatusEnum.Deleted;
            else if (Attachment.Status == AttachmentStatusEnum.New)
                Attachment.Status = AttachmentStatusEnum.Unchanged;
            await OnAttachmentUpdated.InvokeAsync(Attachment);
        }
        /// <summary>
        /// Handles the delete button of the stored-file view. Clearing imageUrl makes the next
        /// render show the empty upload box.
        /// </summary>
        protected async Task RemoveAttachment()
        {
            Attachment.Data = "";
            imageUrl = null;
            stateClass = IsRequired ? "is-required" : "";

            // Only an Unchanged stored file becomes Deleted; a later upload then turns it into
            // Replaced.
            if (Attachment.Status == AttachmentStatusEnum.Unchanged)
                Attachment.Status = AttachmentStatusEnum.Deleted;
            await OnAttachmentUpdated.InvokeAsync(Attachment);
        }

        /// <summary>
        /// Chooses the preview for the current attachment, writing it to imageUrl when loadedImage
        /// is true and to fileContentBase64 otherwise. Image types preview Attachment.Data itself.
        /// Every other type maps to an icon by replacing [TYPE] in IconPath; for example, docx
        /// gives IconPath with word in place of [TYPE].
        /// </summary>
        private void SetUI(bool loadedImage)
        {
            // Path.GetExtension keeps the dot, which Substring(1) drops. The extension from
            // Attachment.Extension is not lowercased here, so upper-case or null values fall to
            // the default case.
            string extension = loadedImage ? Path.GetExtension(imageUrl).Substring(1).ToLowerInvariant() : Attachment.Extension;
            string imgSrc = "";
            switch (extension)
            {
                case "jpg":
                case "gif":
                case "bmp":
                case "png":
                case "ico":
                case "jpeg":
                    // For images the preview is the data itself behind the data-URI prefix.
                    // imgBgSize stays empty so the image is not forced to contain.
                    imgSrc = Attachment.Data;
                    imgBgStyle = cBgStyle;
                    imgBgSize = "";
                    break;
                case "htm":
                case "html":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]","html");
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "xml":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "xml"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "txt":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "text"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "pdf":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "pdf"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "doc":
                case "docx":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "word"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "xls":
                case "xlsx":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "excel"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "ppt":
                case "pps":
                case "pptx":
                case "ppsx":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "powerpoint"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "mdb":
                case "accdb":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "access"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "vsd":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "visio"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "zip":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "zip"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                case "mp4":
                case "mov":
                case "wmv":
                case "avi":
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "video"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
                // Any unlisted extension, including null, shows the unknown icon.
                default:
                    imgSrc = WebAppSetting.GeneralSettings.IconPath.Replace("[TYPE]", "unknown"); ;
                    imgBgStyle = "";
                    imgBgSize = cBgSize;
                    break;
            }
            if (loadedImage)
                imageUrl = imgSrc;
            else
                fileContentBase64 = imgSrc;
        }

        /// <summary>
        /// Sequence numbers are fixed and distinct across both branches, so Blazor's diffing can
        /// match elements between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Stored-file view: shows the URL as the background with a delete button bound to
            // RemoveAttachment, then returns so no file input is rendered.
            if (imageUrl != null)
            {
                if (TitleLocation == TitleLocationEnum.Outside)
                {
                    builder.OpenElement(0, "label");
                    builder.AddAttribute(1, "class", "px-2");
                    builder.AddContent(2, Title);
                    builder.CloseElement();
                }
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", $"av-fileupload-plus {slimClass}");
                builder.AddAttribute(5, "style", $"background-image:url('{imageUrl}');{imgBgSize}");
                builder.OpenElement(6, "button");
                builder.AddAttribute(7, "type", "button");
                builder.AddAttribute(8, "class", "btn btn-danger pos-absolute pos-t-1 pos-r-1");
                builder.AddAttribute(9, "Text", Buttons.Delete);
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveAttachment));
                builder.AddMarkupContent(11, "<i class=\"bi-trash\"></i>");
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            if (TitleLocation == TitleLocationEnum.Outside)
            {
                builder.OpenElement(12, "label");
                builder.AddAttribute(13, "class", "px-2");
                builder.AddContent(14, Title);
                builder.CloseElement();
            }
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", $"av-fileupload-plus {slimClass} {stateClass}");
            // For an image this reads as the data-URI prefix followed by the base64 content; for
            // other types imgBgStyle is empty and the icon path is used alone.
            builder.AddAttribute(17, "style", $"background-image:url('{imgBgStyle} {fileContentBase64}');{imgBgSize}");
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "type", "button");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
            builder.AddAttribute(21, "class", $"btn btn-danger {removeButtonClass}");
            builder.AddMarkupContent(22, "<i class=\"bi-trash\"></i>");
            builder.CloseElement();
            builder.AddMarkupContent(23, "\r\n        ");
            builder.OpenElement(24, "input");
            builder.AddAttribute(25, "id", Id);
            builder.AddAttribute(26, "type", "file");
            // Choosing a file runs OnFileSelected, which reads the files through the element
            // reference captured just below.
            builder.AddAttribute(27, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFileSelected));
            builder.AddAttribute(28, "accept", acceptExtensions);
            builder.AddElementReferenceCapture(29, value => inputElement = value);
            builder.CloseElement();
            builder.AddMarkupContent(30, "\r\n        ");
            // The label points at the input by Id, so clicking it opens the file picker, and it
            // shows insideLabel's status text.
            builder.OpenElement(31, "label");
            builder.AddAttribute(32, "for", Id);
            builder.AddContent(33, insideLabel);
            builder.CloseElement();
            // The overlay needs both the ShowLoading parameter and a running OnFileSelected.
            if (ShowLoading && inProgress)
            {
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "pos-absolute pos-fill o-50");
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "progress h-100");
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", $"progress-bar progress-bar-striped progress-bar-animated w-100 {progressClass}");
                builder.AddAttribute(40, "aria-valuemin", "0");
                builder.AddAttribute(41, "aria-valuemax", "100");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
