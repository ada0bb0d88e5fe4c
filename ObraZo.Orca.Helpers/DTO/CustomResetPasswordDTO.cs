namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// An administrator's forced reset of another user's password.
    /// </summary>
    public class CustomResetPasswordDTO
    {
        #region Properties

        public string Email { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Also text the new password to the user's mobile number.
        /// </summary>
        public bool SendSMS { get; set; }

        #endregion
    }
}
