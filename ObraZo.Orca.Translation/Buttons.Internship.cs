/*
 * Button captions for quota change, rejection and registration requests, each returning a fixed
 * literal.
 */
namespace ObraZo.Orca.Translation
{
    public static partial class Buttons
    {
        public static string ChangeQuotaRequest => "Change quota";
        public static string Reject => "Reject";
        public static string RequestRegistration => "Send request";
    }
}
