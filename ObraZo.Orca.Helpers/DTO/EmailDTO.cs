/*
 * Wraps one e-mail address in an object of its own.
 */
namespace ObraZo.Orca.Helpers.DTO
{
    public class EmailDTO
    {
        #region Properties

        public string EmailAddress { get; set; }

        #endregion
    }
}
