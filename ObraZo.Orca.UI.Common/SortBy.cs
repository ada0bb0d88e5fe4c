/*
 * Two sort keys; Value, listed first, is the default.
 */
namespace ObraZo.Orca.UI.Common;

public enum SortBy
{
    Value,
    Key,
}
