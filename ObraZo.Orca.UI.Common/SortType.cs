/*
 * Ascending and Descending; an unset SortType means Ascending.
 */
namespace ObraZo.Orca.UI.Common;

public enum SortType
{
    Ascending,
    Descending,
}
