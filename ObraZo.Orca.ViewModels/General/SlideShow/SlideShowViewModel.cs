using System.ComponentModel.DataAnnotations;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.Attachment;

namespace ObraZo.Orca.ViewModels.General.SlideShow
{
    /// <summary>
    /// One slide (or banner, by ViewType) of a page's slide show, shown between its start and end
    /// dates.
    /// </summary>
    public class SlideShowViewModel
    {
        #region Properties

        public Guid Id { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public string Title { get; set; }

        public string SlideTitle { get; set; }

        public string SlideDescription { get; set; }

        public SlideShowPartTypeEnum PartType { get; set; } = SlideShowPartTypeEnum.HomePage;

        public ViewTypeEnum ViewType { get; set; } = ViewTypeEnum.Slide;

        public string Url { get; set; }

        public int ViewingPriority { get; set; }

        public string StartDatePersian { get; set; }

        public string EndDatePersian { get; set; }

        [Required(ErrorMessageResourceType = typeof(SystemMessages), ErrorMessageResourceName = nameof(SystemMessages.Required))]
        public AttachmentData PhotoAttachment { get; set; }

        public bool IsActive { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A copy for an edit form, so the shown item stays as it was until the edit is saved.
        /// </summary>
        public SlideShowViewModel Clone() => (SlideShowViewModel)MemberwiseClone();

        #endregion
    }
}
