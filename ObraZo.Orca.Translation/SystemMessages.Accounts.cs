/*
 * Holds the messages of the account, profile, registration, user and role pages as part of the
 * static SystemMessages partial class, which the other SystemMessages files extend. Most keys are
 * a number after Message, and a key ending in Title shares that number, as Message3005Title does
 * with Message3005. Some texts contain composite-format slots such as {0} and {1}, which a caller
 * fills with string.Format. The caller must pass an argument for each slot index used, because
 * string.Format throws a FormatException when a slot has no argument.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Messages of the account, profile, registration, user and role pages.
    /// </summary>
    public static partial class SystemMessages
    {
        public static string ConfirmPasswordNotMatch => "The new password and its repeat do not match.";
        /// <summary>
        /// With one argument, string.Format(DuplicateData, "Email") gives "Email is already
        /// registered."
        /// </summary>
        public static string DuplicateData => "{0} is already registered.";
        public static string EmailRequired => "Please enter a valid e-mail address that is not in use.";
        public static string InvalidEmail => "The e-mail address is not valid.";
        /// <summary>
        /// Slot 0 takes the field name and slot 1 takes the limit. For example,
        /// string.Format(MaxLength, "Title", 100) gives "Title can be at most 100 characters
        /// long.", while a call with only one argument throws.
        /// </summary>
        public static string MaxLength => "{0} can be at most {1} characters long.";
        public static string Message1013 => "Please enter the security code you received.";
        public static string Message2014 => "Are you sure you want to go on?";
        public static string Message2015 => "Welcome! Your membership is complete. Fill in your profile to make the most of the portal.";
        public static string Message2019 => "Do you want to stop receiving these e-mails?";
        public static string Message2030 => "Disable this user? The user cannot sign in until enabled again.";
        public static string Message2031 => "Deactivate this user? A deactivated account is closed for good.";
        public static string Message3005 => "Your password was changed.";
        public static string Message3005Title => "Password changed";
        public static string Message3010 => "The e-mail address could not be confirmed: the code is wrong or has expired.";
        public static string Message3011 => "Your e-mail address is confirmed.";
        public static string Message3012 => "Your e-mail address is already confirmed.";
        public static string Message3013 => "Your account was created.";
        public static string Message3013Title => "Welcome";
        public static string Message3016 => "Your profile was saved.";
        public static string Message3016Title => "Profile saved";
        public static string Message3017 => "Your e-mail address is not confirmed yet. Send yourself a confirmation e-mail, then open its link or enter its code.";
        public static string Message3018 => "A confirmation e-mail was sent to your address.";
        public static string Message3019 => "The user was created.";
        public static string Message3019Title => "User created";
        public static string Message3020 => "Note the password before saving: give it to the user, who signs in with it.";
        public static string Message3028 => "Please choose the user's roles.";
        public static string Message3029 => "Your e-mail address was changed. Please confirm the new address.";
        public static string Message3033 => "Please enter the code texted to your mobile.";
        public static string Message3034 => "Your mobile number is not confirmed yet.";
        public static string Message3034Title => "Mobile number not confirmed";
        public static string Message3035 => "The confirmation e-mail could not be sent.";
        /// <summary>
        /// The single slot is filled by the caller. For example, string.Format(Message3036, x)
        /// places x just before the closing full stop.
        /// </summary>
        public static string Message3036 => "A security code was sent to {0}.";
        public static string Message3039 => "Enter a new password for the user or generate one. The user signs in with it from now on.";
        public static string Message4002 => "The user's roles were saved.";
        /// <summary>
        /// The slots are filled by index, so the argument for {0} appears earlier in the sentence
        /// than the argument for {1}.
        /// </summary>
        public static string SingUpMessage => "By signing up you accept the {0} and the {1}.";
    }
}
