using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Common
{
    /// <summary>
    /// The kind of frame an e-mail layout gives the templates that use it; 0 is "not chosen".
    /// </summary>
    public enum EmailLayoutEnum : byte
    {
        [Display(Name = "Plain text")]
        PlainText = 1,
        [Display(Name = "HTML")]
        Html = 2
    }
}
