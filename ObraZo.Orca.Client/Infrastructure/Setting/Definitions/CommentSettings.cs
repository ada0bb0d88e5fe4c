/*
 * Holds two flag sets. The first switches free comments, likes and ratings on a detail page. The
 * second marks which comment fields are required.
 */
namespace ObraZo.Orca.Client.Infrastructure.Setting.Definitions
{
    public class DetailViewPageOptions
    {
        #region Properties

        public bool EnableFreeComment { get; set; }

        public bool EnableFreeLike { get; set; }

        public bool EnableFreeRating { get; set; }

        #endregion
    }

    public class RequieredCommentFields
    {
        #region Properties

        public bool PersonalNameIsRequired { get; set; }
        public bool EmailIsRequired { get; set; }
        public bool WebsiteIsRequired { get; set; }
        public bool MobileIsRequired { get; set; }

        #endregion
    }
}
