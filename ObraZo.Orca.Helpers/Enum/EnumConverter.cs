/*
 * Extension methods that turn a content kind or a check result into the matching value of another
 * enum. Each is a pure switch or comparison with no shared state. Content kinds map to category
 * and attachment part types by member name, not by number, because the numbers differ:
 * ContentPartTypeEnum.AboutUs (1) becomes CategoryPartTypeEnum.AboutUs (4) and
 * AttachmentPartTypeEnum.AboutUs (2). All five content kinds have an arm, so the discard arm
 * catches only out-of-range casts such as (ContentPartTypeEnum)0. Those give None instead of
 * throwing.
 */
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;

namespace ObraZo.Orca.Helpers.Enum
{
    /// <summary>
    /// Maps a part type to the matching part type of a related resource.
    /// </summary>
    public static class EnumConverter
    {
        /// <summary>
        /// The categories a kind of content is filed under.
        /// </summary>
        public static CategoryPartTypeEnum ContentPartTypeToCategoryPartType(this ContentPartTypeEnum partType) => partType switch
        {
            ContentPartTypeEnum.AboutUs => CategoryPartTypeEnum.AboutUs,
            ContentPartTypeEnum.KnowledgeBase => CategoryPartTypeEnum.KnowledgeBase,
            ContentPartTypeEnum.Privacy => CategoryPartTypeEnum.Privacy,
            ContentPartTypeEnum.Program => CategoryPartTypeEnum.Program,
            ContentPartTypeEnum.Terms => CategoryPartTypeEnum.Terms,
            _ => CategoryPartTypeEnum.None
        };

        /// <summary>
        /// This is the same name-for-name mapping into attachment parts, so Program (4) gives
        /// AttachmentPartTypeEnum.Program (5); an unmatched number gives None.
        /// </summary>
        public static AttachmentPartTypeEnum ContentPartTypeToAttachmentPartType(this ContentPartTypeEnum partType) => partType switch
        {
            ContentPartTypeEnum.AboutUs => AttachmentPartTypeEnum.AboutUs,
            ContentPartTypeEnum.KnowledgeBase => AttachmentPartTypeEnum.KnowledgeBase,
            ContentPartTypeEnum.Privacy => AttachmentPartTypeEnum.Privacy,
            ContentPartTypeEnum.Program => AttachmentPartTypeEnum.Program,
            ContentPartTypeEnum.Terms => AttachmentPartTypeEnum.Terms,
            _ => AttachmentPartTypeEnum.None
        };

        /// <summary>
        /// Only knowledge-base articles take likes, ratings and comments among the content kinds.
        /// </summary>
        public static FreeLikePartTypeEnum ContentPartTypeToFreeLikePartType(this ContentPartTypeEnum partType)
            => partType == ContentPartTypeEnum.KnowledgeBase ? FreeLikePartTypeEnum.KnowlegeBaseTable : FreeLikePartTypeEnum.None;

        /// <summary>
        /// This mirrors the like mapping for ratings: only KnowledgeBase gives KnowlegeBaseTable,
        /// and every other kind, including AboutUs and Terms, gets None.
        /// </summary>
        public static FreeRatingPartTypeEnum ContentPartTypeToFreeRatingPartType(this ContentPartTypeEnum partType)
            => partType == ContentPartTypeEnum.KnowledgeBase ? FreeRatingPartTypeEnum.KnowlegeBaseTable : FreeRatingPartTypeEnum.None;

        /// <summary>
        /// The same rule holds for comments: KnowledgeBase (2) gives KnowlegeBaseTable (3), and
        /// anything else gives None.
        /// </summary>
        public static FreeCommentPartTypeEnum ContentPartTypeToFreeCommentPartType(this ContentPartTypeEnum partType)
            => partType == ContentPartTypeEnum.KnowledgeBase ? FreeCommentPartTypeEnum.KnowlegeBaseTable : FreeCommentPartTypeEnum.None;

        /// <summary>
        /// Confirmed becomes Accepted and Rejected becomes NotAccepted. DontChecked and any
        /// out-of-range number fall to Pending, so an unchecked applicant reads as pending.
        /// </summary>
        public static AcceptanceStatusEnum CheckStatusToAcceptanceStatus(this CheckStatusEnum status) => status switch
        {
            CheckStatusEnum.Confirmed => AcceptanceStatusEnum.Accepted,
            CheckStatusEnum.Rejected => AcceptanceStatusEnum.NotAccepted,
            _ => AcceptanceStatusEnum.Pending
        };
    }
}
