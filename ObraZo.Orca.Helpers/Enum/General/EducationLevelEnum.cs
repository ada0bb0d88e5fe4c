/*
 * Education levels stored in one byte, ranked from None (0) up to Doctorate (5).
 */
using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    /// <summary>
    /// None is "not stated"; views show it as "-".
    /// </summary>
    public enum EducationLevelEnum : byte
    {
        /// <summary>
        /// None is zero, so a new or unset value reads as not stated.
        /// </summary>
        [Display(Name = "Not stated")]
        None = 0,

        [Display(Name = "High school diploma")]
        Diploma = 1,

        [Display(Name = "Associate degree")]
        Associate = 2,

        [Display(Name = "Bachelor's degree")]
        Bachelor = 3,

        [Display(Name = "Master's degree")]
        Master = 4,

        [Display(Name = "Doctorate")]
        Doctorate = 5
    }
}
