/*
 * Button kinds; Custom comes first, so it is the default.
 */
namespace ObraZo.Orca.UI.Common.Skin;

public enum ButtonMode
{
    Custom,
    New,
    Edit,
    Update,
    Delete,
    Save,
    Cancel,
    Search,
    Filter,
    Refresh,
    Setting,
    View,
}
