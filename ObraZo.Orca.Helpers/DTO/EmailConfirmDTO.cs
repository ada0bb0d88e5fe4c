namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// The code mailed to confirm a user's e-mail address. UserId is empty when the code is typed
    /// by the signed-in user rather than opened from the mailed link.
    /// </summary>
    public class EmailConfirmDTO
    {
        #region Properties

        public Guid UserId { get; set; }

        public string EmailConfirmCode { get; set; }

        #endregion
    }
}
