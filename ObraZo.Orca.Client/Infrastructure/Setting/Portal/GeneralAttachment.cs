/*
 * Holds site-wide attachment options: a URL base path, a trash path and how attachment inputs are
 * displayed.
 */
using ObraZo.Orca.Client.EnumDefintion;

namespace ObraZo.Orca.Client.Infrastructure.Setting.Portal
{
    public class GeneralAttachment
    {
        public string UrlBasePath { get; set; }
        public string PhysicalTrashPath { get; set; }

        public bool InputAttachmentForcedSetting { get; set; }
        public bool InputAttachmentSlimDesign { get; set; }
        public AttachmentViewEnum AttachmentView { get; set; }
    }
}
