using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.WorkFlow
{
    /// <summary>
    /// What a process handles: a member's profile check (Interactive) or an internship (Intern).
    /// A work order carries the part type of its process.
    /// </summary>
    public enum ProcessPartTypeEnum : byte
    {
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "Member profile")]
        Interactive = 1,
        [Display(Name = "Internship")]
        Intern = 2
    }
}
