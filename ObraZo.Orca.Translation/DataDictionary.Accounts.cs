/*
 * Account-related labels as expression-bodied static properties, so each read returns the same
 * literal and nothing is stored or computed. Because the class is partial, these keys share one
 * namespace with the keys declared in its other parts. A key name repeated in any part stops
 * compilation. Keys are listed in ordinal, case-sensitive alphabetical order, which is why
 * SMSNotificationRecive comes before SecurityCode and UserNameInfo before Username.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Labels of the account, profile, registration, user and role pages.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string AccountDisableStatus => "Account disabled";
        public static string AccountInfo => "Account information";
        public static string BirthDate => "Date of birth";
        /// <summary>
        /// Buttons also has a ChangeOffice with the same text, but the two are separate keys, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public static string ChangeOffice => "Change office";
        public static string ChangePassword => "Change password";
        public static string CompanyName => "Company name";
        public static string ConfirmPassword => "Repeat the new password";
        public static string CreateDate => "Created on";
        public static string CurrentPassword => "Current password";
        public static string Deactivate => "Deactivate";
        public static string Deactive => "Deactivated";
        /// <summary>
        /// The {0} slot is meant for composite formatting with one argument, which lands after
        /// "on". Dropping the slot silently loses the value, and adding a {1} makes string.Format
        /// throw FormatException when only one argument is passed.
        /// </summary>
        public static string DeactiveDesc => "This account was deactivated on {0}.";
        /// <summary>
        /// Buttons also has a Delete with the same text; it is an independent key, so both must be
        /// changed to keep the wording aligned.
        /// </summary>
        public static string Delete => "Delete";
        public static string Disable => "Disable";
        public static string Disabled => "Disabled";
        /// <summary>
        /// This uses the same single {0} slot as DeactiveDesc, so keep exactly one placeholder.
        /// </summary>
        public static string DisabledDesc => "This account was disabled on {0}.";
        public static string EditEmailAddress => "Change e-mail address";
        public static string EditRoles => "Edit roles";
        public static string EducationLevel => "Education level";
        public static string Email => "E-mail";
        public static string EmailAddressHint => "You sign in with this address.";
        /// <summary>
        /// Callers refer to keys by property name, so renaming EmailComfirm or EmailComfirmDesc
        /// breaks every caller at compile time. Change the text only.
        /// </summary>
        public static string EmailComfirm => "E-mail confirmation";
        public static string EmailComfirmDesc => "Confirm your e-mail address with the code mailed to it.";
        public static string EmailConfirmCode => "Enter the confirmation code from the e-mail";
        /// <summary>
        /// This is the message for a blank code, separate from EmailConfirmCode, which is the
        /// prompt asking for it.
        /// </summary>
        public static string EmailConfirmationCodeEmpty => "Please enter the confirmation code.";
        public static string EmailConfirmationSent => "Confirmation e-mail sent";
        public static string EmailConfirmed => "E-mail confirmed";
        public static string EmailNotificationRecive => "Notification e-mails";
        public static string Enable => "Enable";
        public static string Enter => "Enter";
        public static string EnterSMSCode => "Enter the code texted to your mobile";
        public static string FieldOfStudy => "Field of study";
        public static string FirstName => "First name";
        public static string ForceResetPassword => "Reset password";
        public static string Gender => "Gender";
        public static string IsPrivate => "Private profile";
        public static string LastName => "Last name";
        public static string LastUpdate => "Last update";
        public static string LoginWithPassword => "Sign in with your password";
        public static string MobileConfirmation => "Mobile confirmation";
        public static string MobileNo => "Mobile number";
        public static string NativeName => "Name as shown to users";
        public static string NewEmail => "New e-mail address";
        public static string NewPassword => "New password";
        public static string Office => "Office";
        public static string PasswordChangeDate => "Password changed on";
        /// <summary>
        /// This is only displayed text; nothing in this property checks a password against the rule
        /// it describes.
        /// </summary>
        public static string PasswordComplexityHint => "Use letters, digits and a symbol.";
        public static string PersonalProfileInformation => "Account";
        public static string PreviousEmail => "Current e-mail address";
        public static string PreviousStep => "Back";
        public static string Privacy => "Privacy policy";
        public static string Private => "Private";
        public static string Profile => "Profile";
        public static string ProfileDesc => "Your personal details.";
        public static string ProgressBarSecurityCodeDesc => "Time left to enter the code";
        public static string Public => "Public";
        public static string RegisterOrLoginUser => "Sign in or sign up with a code";
        public static string Role => "Role";
        public static string RoleDesc => "The roles users can hold.";
        public static string RoleHint => "What the user may do in the portal.";
        public static string RoleType => "Role type";
        public static string Roles => "Roles";
        public static string SMSNotificationRecive => "Notification text messages";
        public static string SecurityCode => "Security code";
        public static string SendCodeAgain => "Send the code again";
        public static string SendConfirmationEmail => "Send confirmation e-mail";
        public static string SendNewPasswordSMS => "Text the new password to the user";
        public static string Terms => "Terms of use";
        public static string Unsubscribe => "Unsubscribe";
        public static string UnsubscribeNewsletter => "You will no longer receive the newsletter.";
        public static string UnsubscribeSystemEmail => "You will no longer receive notification e-mails from the portal.";
        public static string UserInfo => "Sign-in details";
        public static string UserNameInfo => "E-mail address or mobile number";
        public static string Username => "User name";
        public static string UsersDesc => "The portal's staff accounts.";
        public static string WorkOrderHistory => "Work order history";
    }
}
