using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.WorkFlow
{
    /// <summary>
    /// The action a step of the internship process asks of its actor before the work order moves
    /// on: choosing the intern's unit or evaluating the intern.
    /// </summary>
    public enum InternActionsEnum : byte
    {
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "Choose the unit")]
        ChooseUnit = 1,
        [Display(Name = "Evaluate")]
        Evaluate = 2
    }
}
