using System.ComponentModel.DataAnnotations;

namespace ObraZo.Orca.Helpers.Enum.Auth
{
    /// <summary>
    /// Whether the user gets the portal's notification text messages.
    /// </summary>
    public enum SMSNotificationSubscriptionEnum : byte
    {
        [Display(Name = "Receive")]
        Subscribed = 1,

        [Display(Name = "Don't receive")]
        Unsubscribed = 2
    }
}
