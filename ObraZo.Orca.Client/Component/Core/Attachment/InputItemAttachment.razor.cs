/*
 * Wraps one InputAttachment with an optional icon label, extra child content, and a hint naming
 * the accepted file types and size limit. The child gets a new AttachmentData copied from
 * DataItem, so uploads, resets and removals change that copy rather than the caller's object. Each
 * change is relayed to the parent through AttachmentItemChanged. When Visible is false, nothing
 * renders.
 */
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Setting.Definitions;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Utility;
using ObraZo.Orca.ViewModels.General.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Component.Core.Attachment
{
    public class InputItemAttachment : ComponentBase
    {
        [Inject]
        private WebAppSetting WebAppSetting { get; set; }

        [Parameter]
        public string Label { get; set; }
        [Parameter]
        public string SelectMessage { get; set; }
        [Parameter]
        public AttachmentData DataItem { get; set; }
        /// <summary>
        /// Because of this default, the slim-dependent column classes in OnInitialized apply only
        /// when the parent passes an empty or null CssClass.
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = "mb-2";
        [Parameter]
        public AttachmentFileTypeEnum AttachmentType { get; set; }
        [Parameter]
        public ISingleAttachmentSettings AttachmentSettings { get; set; }
        [Parameter]
        public bool SlimDesign { get; set; }
        [Parameter]
        public bool IsRequired { get; set; }
        [Parameter]
        public bool Visible { get; set; } = true;
        [Parameter]
        public string Icon { get; set; } = "bi-file-earmark-arrow-up-fill";
        [Parameter]
        public HintPositionEnum HintPosition { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public EventCallback<AttachmentData> AttachmentItemChanged { get; set; }

        AttachmentData localAttachment = new AttachmentData();

        protected override void OnInitialized()
        {
            // A missing DataItem becomes an empty Unchanged attachment of AttachmentType;
            // otherwise the listed fields are copied into a new object.
            if (DataItem == null)
                localAttachment = new AttachmentData { Status = AttachmentStatusEnum.Unchanged, FileType = AttachmentType };
            else
                localAttachment = new AttachmentData
                {
                    Data = DataItem.Data,
                    Extension = DataItem.Extension,
                    FileType = DataItem.FileType,
                    Id = DataItem.Id,
                    IsPublic = DataItem.IsPublic,
                    Status = DataItem.Status
                };

            if (string.IsNullOrEmpty(CssClass))
            {
                if (SlimDesign)
                    CssClass = "col-6 col-md-2 mb-2";
                else
                    CssClass = "col-12 col-md-4 mb-2";
            }
        }

        /// <summary>
        /// Receives the instance InputAttachment changed, keeps it as the local attachment, and
        /// forwards it to the parent.
        /// </summary>
        protected async Task FileSelected(AttachmentData attachment)
        {
            localAttachment = attachment;
            await AttachmentItemChanged.InvokeAsync(localAttachment);
        }

        /// <summary>
        /// Builds the hint from Message2110 using the well-known name of the accepted formats and
        /// the size limit converted to megabytes with two decimals. With no AttachmentSettings it
        /// returns an empty string.
        /// </summary>
        private string GetHintText()
        {
            string mes = "";
            if (AttachmentSettings != null)
                mes = string.Format(SystemMessages.Message2110, WebAssistant.GetWellknownFileType(AttachmentSettings.AcceptFormat), WebAssistant.GetFileSizeInMegabytes(AttachmentSettings.MaxFileSize, WebAppSetting.GeneralSettings.FileSizeUnit).ToString("N2"));

            return mes;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Hidden items render nothing, not even the wrapper div.
            if (!Visible)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CssClass);
            if (!string.IsNullOrEmpty(Label))
            {
                builder.OpenElement(2, "label");
                if (!string.IsNullOrEmpty(Icon))
                {
                    builder.OpenElement(3, "i");
                    builder.AddAttribute(4, "class", $"{Icon} me-1");
                    builder.CloseElement();
                }
                builder.AddContent(5, Label);
                builder.CloseElement();
                if (ChildContent != null)
                    builder.AddContent(6, ChildContent);
                // The top hint is rendered only inside the label block, so it needs a non-empty
                // Label.
                if (HintPosition == HintPositionEnum.ShowAtTopOfList)
                {
                    builder.OpenElement(7, "div");
                    builder.AddAttribute(8, "class", "col-12 txt-sm text-muted");
                    builder.AddMarkupContent(9, "<i class=\"bi-info-circle-fill me-1\"></i>\r\n                    ");
                    builder.AddContent(10, GetHintText());
                    builder.CloseElement();
                }
            }
            if (localAttachment != null)
            {
                builder.OpenComponent<InputAttachment>(11);
                builder.AddAttribute(12, "Title", SelectMessage);
                builder.AddAttribute(13, "Attachment", localAttachment);
                builder.AddAttribute(14, "AttachmentSettings", AttachmentSettings);
                // Passed through, but InputAttachment overrides it when the forced slim setting is
                // on.
                builder.AddAttribute(15, "SlimDesign", SlimDesign);
                builder.AddAttribute(16, "IsRequired", IsRequired);
                builder.AddAttribute(17, "OnAttachmentUpdated", EventCallback.Factory.Create<AttachmentData>(this, FileSelected));
                // Keying on the attachment Id makes Blazor recreate InputAttachment when the Id
                // changes, so its OnInitialized preview setup runs again for the new attachment.
                builder.SetKey(localAttachment.Id);
                builder.CloseComponent();
                // The bottom hint depends only on HintPosition and a non-null local attachment,
                // not on Label.
                if (HintPosition == HintPositionEnum.ShowAtBottomOfList)
                {
                    builder.OpenElement(18, "div");
                    builder.AddAttribute(19, "class", "col-12 txt-sm text-muted mb-4");
                    builder.AddMarkupContent(20, "<i class=\"bi-info-circle-fill me-1\"></i>\r\n                    ");
                    builder.AddContent(21, GetHintText());
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }
    }
}
