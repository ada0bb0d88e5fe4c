/*
 * Supplies the English captions that the components show, as static get-only properties grouped
 * into actions, paging, labels and messages. Nothing is computed or stored. The two texts with
 * placeholders are format strings.
 */
namespace ObraZo.Orca.UI.Common.Resource;

/// <summary>
/// Captions and messages shown by the UI components.
/// </summary>
public static class DataDictionary
{
    #region Actions

    /// <summary>
    /// Action captions; AvViewButton takes View both as its visible caption and as its tooltip
    /// title.
    /// </summary>
    public static string New => "New";
    public static string Edit => "Edit";
    public static string Save => "Save";
    public static string Update => "Update";
    public static string Cancel => "Cancel";
    public static string Confirm => "Confirm";
    public static string Delete => "Delete";
    public static string Filter => "Filter";
    public static string Search => "Search";
    public static string Refresh => "Refresh";
    public static string View => "View";
    public static string Settings => "Settings";
    public static string Check => "Check";
    public static string Choose => "Choose";

    #endregion

    #region Paging

    /// <summary>
    /// Pager captions, listed from the first page to the last.
    /// </summary>
    public static string First => "First";
    public static string Previous => "Previous";
    public static string Next => "Next";
    public static string Last => "Last";

    #endregion

    #region Labels

    public static string AdminMenu => "Admin menu";
    public static string ListTitle => "List";
    public static string RowNo => "Row no.";
    public static string SearchExpression => "Search expression";
    public static string Tags => "Tags";
    public static string RemainLetters => "Remaining letters";
    public static string RemainTime => "Remaining time";
    /// <summary>
    /// Captions for the two states of an on/off toggle.
    /// </summary>
    public static string ToggleDataOn => "On";
    public static string ToggleDataOff => "Off";
    public static string PleaseWait => "Please wait...";
    public static string NoData => "No data";

    #endregion

    #region Messages

    public static string Duplicate => "Duplicate";
    /// <summary>
    /// {0} is the field name, {1} the minimum length.
    /// </summary>
    public static string MinLength => "{0} must be at least {1} characters long.";
    /// <summary>
    /// Formatting RecycleConfirmation with "5 minutes ago" gives "Data saved 5 minutes ago was
    /// found. Do you want to load it?"
    /// </summary>
    public static string RecycleSavedData => "Recycle saved data";
    /// <summary>
    /// {0} is how long ago the data was saved.
    /// </summary>
    public static string RecycleConfirmation => "Data saved {0} was found. Do you want to load it?";

    #endregion
}
