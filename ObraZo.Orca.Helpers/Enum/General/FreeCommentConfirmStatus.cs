using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// Where a comment stands in moderation. Only confirmed comments are shown to visitors.
    /// </summary>
    public enum FreeCommentConfirmStatus : byte
    {
        [Display(Name = "Not set")]
        NotSet = 0,
        [Display(Name = "Waiting for confirmation")]
        WaitToConfrim = 1,
        [Display(Name = "Confirmed")]
        Confirm = 2,
        [Display(Name = "Not confirmed")]
        UnConfirm = 3
    }
}
