/*
 * Wraps one integer count in an object of its own.
 */
namespace ObraZo.Orca.Helpers.DTO
{
    public class CountResponse
    {
        #region Properties

        public int Count { get; set; }

        #endregion
    }
}
