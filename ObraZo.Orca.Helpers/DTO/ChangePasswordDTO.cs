namespace ObraZo.Orca.Helpers.DTO
{
    public class ChangePasswordDTO
    {
        #region Properties

        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }

        #endregion
    }
}
