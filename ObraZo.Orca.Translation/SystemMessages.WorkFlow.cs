/*
 * Adds the work-order messages to SystemMessages, pairing each success or failure text with a key
 * ending in Title. Message2014Title shares its number with Message2014 in the account messages,
 * and both belong to the one class.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Messages of the workflow pages.
    /// </summary>
    public static partial class SystemMessages
    {
        public static string Message2014Title => "Close the work order";
        public static string Message4100 => "The work order was sent on.";
        public static string Message4100Title => "Sent";
        public static string Message4101 => "The work order could not be sent on.";
        public static string Message4101Title => "Not sent";
    }
}
