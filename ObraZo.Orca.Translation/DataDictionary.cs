/*
 * Holds the portal's general words, its menu headings and its account and sign-in labels, as the
 * main part of the static DataDictionary partial class. The other parts sit in the Content,
 * Feedback, Galleries, Lookup and WorkFlow files. All parts compile into one class, so every key
 * from every file is reached the same way, as DataDictionary followed by the property name, and no
 * two files may declare the same name. Each property is a getter-only expression returning a fixed
 * literal, and no DataDictionary text holds a format slot, so none needs string.Format.
 */
namespace ObraZo.Orca.Translation
{
    /// <summary>
    /// Words and short labels shown across the portal, one property per key.
    /// </summary>
    public static partial class DataDictionary
    {
        public static string AdminUniversityRequest => "University requests";
        public static string AllRightsReserved => "All rights reserved";
        public static string AvailableCapacitiesCount => "Available capacities";
        public static string AVPortalDevelopment => "Portal development";
        public static string AVTalvoVia => "TalvoVia";
        public static string BlockedWord => "Blocked words";
        public static string BlockIP => "Blocked IPs";
        public static string Browser => "Browser";
        public static string CategoryAdvance => "Categories (advanced)";
        public static string CategorySimple => "Categories (simple)";
        public static string ChangeQuota => "Quota change requests";
        public static string Dashboard => "Dashboard";
        public static string Date => "Date";
        public static string EmailAddress => "Email address";
        public static string EmailLayout => "Email layouts";
        public static string EmailTemplate => "Email templates";
        public static string Error => "Error";
        public static string ForgotPassword => "Forgot password";
        /// <summary>
        /// HelloUser holds only the greeting and has no slot for a name. Any name shown after it
        /// has to be joined on by the caller.
        /// </summary>
        public static string HelloUser => "Hello";
        public static string HomePage => "Home";
        public static string HomePageDesc => "Welcome to the portal. Sign in to reach your panel.";
        public static string HostFileExplorer => "Host file explorer";
        public static string Intern => "Intern";
        public static string InternArchive => "Intern archive";
        public static string InternCartable => "Intern cartable";
        public static string Internship => "Internship";
        public static string IPAddress => "IP address";
        /// <summary>
        /// The number ten appears only in this text. Nothing in this class limits how many logins a
        /// page lists.
        /// </summary>
        public static string LastTenLogins => "Last ten logins";
        public static string ListData => "List";
        public static string LoginDate => "Sign-in time";
        public static string LogoutDate => "Sign-out time";
        public static string ManegerRole => "Role manager";
        /// <summary>
        /// The Menu keys name menu group headings, and entries under them use their own keys. For
        /// example, Users returns the same text as MenuUsers, yet the two are separate properties.
        /// </summary>
        public static string MenuComments => "Comments and messages";
        public static string MenuCommonData => "Common data";
        public static string MenuGallery => "Galleries";
        public static string MenuInfrastructure => "Infrastructure";
        public static string MenuPortalItems => "Portal items";
        public static string MenuUsers => "Users";
        public static string MenuWrites => "Writings";
        public static string NoData => "There is nothing to show.";
        public static string Notifications => "Notifications";
        public static string OfficeField => "Office fields";
        public static string OfficeUnit => "Office units";
        public static string Password => "Password";
        public static string PleaseWait => "Please wait";
        public static string Process => "Processes";
        public static string ProcessActor => "Process actors";
        public static string ProcessTask => "Process tasks";
        public static string Quota => "Quota";
        public static string Register => "Register";
        public static string RegisterUser => "Register user";
        public static string Requests => "Requests";
        public static string SignIn => "Sign in";
        public static string SignOut => "Sign out";
        public static string SignUp => "Sign up";
        /// <summary>
        /// The SiteMenu keys label the panel links and the sign-up and sign-in prompt. The two Desc
        /// keys are full sentences, not short labels.
        /// </summary>
        public static string SiteMenuManagementPanel => "Management panel";
        public static string SiteMenuMemberPanel => "Member panel";
        public static string SiteMenuSignInDesc => "Already have an account? Sign in with your email address and password.";
        public static string SiteMenuSignUpDesc => "New here? Register a request to create your account.";
        public static string SiteMenuSignUpSignIn => "Sign up / Sign in";
        public static string SiteMenuUserPanel => "User panel";
        public static string SMSTemplate => "SMS templates";
        public static string TrashFiles => "Trash files";
        public static string UniversityInformation => "University information";
        public static string Users => "Users";
        public static string Version => "Version";
        public static string Workflow => "Workflow";
    }
}
