/*
 * Holds one node for AvTreeView: its key, label, icon, expanded, enabled and checked flags, and
 * child nodes.
 */
using System.Collections.Generic;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;

namespace ObraZo.Orca.UI.Components.TreeView;

public class AvTreeNode
{
    public string Key { get; set; }
    public string Text { get; set; }
    public string CssClassIcon { get; set; }
    public bool IsExpanded { get; set; } = true;
    public bool IsEnabled { get; set; } = true;
    public bool Checked { get; set; }
    
    public List<AvTreeNode> Children { get; set; }

    /// <summary>
    /// Has any children
    /// </summary>
    public bool HasChildren
    {
        get
        {
            // A non-null but empty Children list gives false here, while AvTreeView tests only for
            // null.
            return Children != null && Children.Count > 0;
        }
    }
}
