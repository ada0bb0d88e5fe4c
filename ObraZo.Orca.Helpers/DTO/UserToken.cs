namespace ObraZo.Orca.Helpers.DTO
{
    /// <summary>
    /// The sign-in token the API issues, whose payload carries the user's claims.
    /// </summary>
    public class UserToken
    {
        #region Properties

        public string Token { get; set; }

        public DateTime Expiration { get; set; }

        #endregion
    }
}
