/*
 * Currency of an amount, stored in one byte; 0, the default value, names no member.
 */
using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.General
{
    public enum CurrencyEnum : byte
    {
        [Display(Name = "Rial")]
        Rial = 1,

        [Display(Name = "Toman")]
        Toman = 2
    }
}
