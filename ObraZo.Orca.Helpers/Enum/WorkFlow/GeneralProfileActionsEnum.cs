using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.WorkFlow
{
    /// <summary>
    /// The action a step of the profile process performs when its work order is accepted.
    /// </summary>
    public enum GeneralProfileActionsEnum : byte
    {
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "Confirm the profile")]
        OneWayConfirm = 1
    }
}
