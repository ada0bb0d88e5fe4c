/*
 * Renders a list of AvTreeNode values as a ul and recurses into a new AvTreeView for each node
 * that has a Children list and is expanded. Nested views get the same callbacks, selection state
 * and icon settings as parameters, plus cascading values for the parent node and the radio group
 * name. In Single mode each node gets a radio button that updates SelectedItem, and in Multiple
 * mode a checkbox adds to or removes from SelectedItems. Text clicks and selection changes travel
 * up through wrapped callbacks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ObraZo.Orca.Assistant;

namespace ObraZo.Orca.UI.Components.TreeView;

public class AvTreeView : ComponentBase
{
    /// <summary>
    /// This name is shared by every radio input in the tree, so the browser allows only one checked
    /// radio across all levels.
    /// </summary>
    private string radioGroup;

    [Parameter]
    public string CssClass { get; set; } = "av-treeview";

    [Parameter]
    public string NodeCssClassIcon { get; set; }
    
    [Parameter]
    public List<AvTreeNode> Nodes { get; set; }

    [Parameter]
    public EventCallback<AvTreeNode> OnNodeClick { get; set; }

    [Parameter]
    public SelectionModeEnum SelectionMode { get; set; }

    /// <summary>
    /// This is null when no ancestor supplies a cascading value named Parent, and this class treats
    /// that case as the root.
    /// </summary>
    [CascadingParameter(Name = "Parent")]
    public AvTreeNode Parent { get; set; }

    [CascadingParameter(Name = "RadioGroupName")]
    public string RadioGroupName { get; set; }

    [Parameter]
    public List<AvTreeNode> SelectedItems { get; set; }

    [Parameter]
    public EventCallback<List<AvTreeNode>> SelectedItemsChanged { get; set; }

    [Parameter]
    public AvTreeNode SelectedItem { get; set; }

    [Parameter]
    public EventCallback<AvTreeNode> SelectedItemChanged { get; set; }

    [Parameter]
    public string RootIconCssCLass { get; set; } = "bi-grip-vertical";

    [Parameter]
    public string ExpandIconCssClass { get; set; } = "bi-plus-lg";

    [Parameter]
    public string CollapseIconCssClass { get; set; } = "bi-dash";

    [Parameter]
    public bool ShowRootIcon { get; set; } = true;

    protected override void OnInitialized()
    {
        // The root generates a fresh name with Utilities.GetSmallUniqueId, and nested views reuse
        // the one cascaded from above. Two separate trees on a page therefore get separate radio
        // groups.
        if (Parent == null)
        {
            radioGroup = Utilities.GetSmallUniqueId();
        }
        else
        {
            radioGroup = RadioGroupName;
        }

        // Ensures a list exists before HandleCheckChanged adds to it. That same instance is passed
        // to every nested view as its SelectedItems, so checks at any depth land in one list.
        if (SelectedItems == null)
        {
            SelectedItems = new List<AvTreeNode>();
        }
    }

    protected async Task HandleOnNodeClick(AvTreeNode item)
    {
        await OnNodeClick.InvokeAsync(item);
    }

    protected async Task HandleCheckChanged(ChangeEventArgs e, AvTreeNode node)
    {
        if (SelectionMode == SelectionModeEnum.Multiple)
        {
            // The checkbox change event carries a boolean. Checking adds the node, and unchecking
            // removes its first match, which is the same instance because AvTreeNode keeps default
            // reference equality.
            if (Convert.ToBoolean(e.Value))
            {
                SelectedItems.Add(node);
            }
            else
            {
                SelectedItems.Remove(node);
            }
            await SelectedItemsChanged.InvokeAsync(SelectedItems);
        }
    }

    protected async Task HandleRadioChanged(ChangeEventArgs e, AvTreeNode node)
    {
        if (SelectionMode == SelectionModeEnum.Single)
        {
            // A radio input without a value attribute reports "on" when it is selected, which is
            // the case for the inputs rendered here.
            if (e.Value.ToString() == "on")
            {
                SelectedItem = node;
            }
            else
            {
                SelectedItem = null;
            }

            await SelectedItemChanged.InvokeAsync(SelectedItem);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", CssClass);

        // Each node yields one li holding, in order, an optional selection input, an optional
        // icon, the clickable text, an expand, collapse or root icon, and the nested view.
        foreach (var node in Nodes)
        {
            builder.OpenElement(2, "li");
            builder.AddAttribute(3, "class", "av-treeview-item");

            // selection input
            if (SelectionMode == SelectionModeEnum.Single)
            {
                builder.OpenElement(4, "input");
                builder.AddAttribute(5, "type", "radio");
                builder.AddAttribute(6, "title", node.Text);
                builder.AddAttribute(7, "name", radioGroup);
                builder.AddAttribute(8, "onchange",
                    EventCallback.Factory.Create<ChangeEventArgs>(this, e => HandleRadioChanged(e, node)));
                // The initial state comes from node.Checked. The change handlers record selection
                // in SelectedItem or SelectedItems and leave Checked unchanged.
                builder.AddAttribute(9, "checked", node.Checked);
                builder.CloseElement();
            }
            else if (SelectionMode == SelectionModeEnum.Multiple)
            {
                builder.OpenElement(10, "input");
                builder.AddAttribute(11, "type", "checkbox");
                builder.AddAttribute(12, "title", node.Text);
                builder.AddAttribute(13, "onchange",
                    EventCallback.Factory.Create<ChangeEventArgs>(this, e => HandleCheckChanged(e, node)));
                builder.AddAttribute(14, "checked", node.Checked);
                builder.CloseElement();
            }

            // node icon
            if (!string.IsNullOrWhiteSpace(node.CssClassIcon))
            {
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", node.CssClassIcon);
                builder.CloseElement();
            }
            else if (!string.IsNullOrWhiteSpace(NodeCssClassIcon))
            {
                builder.OpenElement(17, "i");
                builder.AddAttribute(18, "class", NodeCssClassIcon);
                builder.CloseElement();
            }

            // node text
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleOnNodeClick(node)));
            // IsEnabled only adds the disabled class; the click handler is attached either way.
            builder.AddAttribute(21, "class", "av-tree-node " + (!node.IsEnabled ? "disabled" : ""));
            builder.AddContent(22, node.Text);
            builder.CloseElement();

            // expand / collapse / root icon
            if (node.Children != null)
            {
                // Because the callback targets this component, Blazor re-renders it after the
                // lambda flips IsExpanded, which adds or removes the nested view.
                if (node.IsExpanded)
                {
                    builder.OpenElement(23, "i");
                    builder.AddAttribute(24, "class", "float-start pointer " + CollapseIconCssClass);
                    builder.AddAttribute(25, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => { node.IsExpanded = false; }));
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(26, "i");
                    builder.AddAttribute(27, "class", "float-start pointer " + ExpandIconCssClass);
                    builder.AddAttribute(28, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => { node.IsExpanded = true; }));
                    builder.CloseElement();
                }
            }
            else if (ShowRootIcon)
            {
                builder.OpenElement(29, "i");
                builder.AddAttribute(30, "class", "float-start pointer " + RootIconCssCLass);
                builder.CloseElement();
            }

            // children
            if (node.Children != null && node.IsExpanded)
            {
                // The outer CascadingValue passes the radio name and the inner one passes this
                // node as Parent. The nested view's OnInitialized then takes the shared name
                // instead of creating one.
                builder.OpenComponent<CascadingValue<string>>(31);
                builder.AddAttribute(32, "Name", "RadioGroupName");
                builder.AddAttribute(33, "Value", radioGroup);
                builder.AddAttribute(34, "ChildContent", (RenderFragment)(groupBuilder =>
                {
                    groupBuilder.OpenComponent<CascadingValue<AvTreeNode>>(35);
                    groupBuilder.AddAttribute(36, "Name", "Parent");
                    groupBuilder.AddAttribute(37, "Value", node);
                    groupBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenComponent<AvTreeView>(39);
                        childBuilder.AddAttribute(40, "Nodes", node.Children);
                        // Each EventCallback parameter is wrapped with this view as receiver,
                        // which chains nested events back to the handlers given to the root.
                        childBuilder.AddAttribute(41, "OnNodeClick", EventCallback.Factory.Create<AvTreeNode>(this, OnNodeClick));
                        childBuilder.AddAttribute(42, "SelectedItemChanged", EventCallback.Factory.Create<AvTreeNode>(this, SelectedItemChanged));
                        childBuilder.AddAttribute(43, "SelectedItem", SelectedItem);
                        childBuilder.AddAttribute(44, "SelectedItemsChanged", EventCallback.Factory.Create<List<AvTreeNode>>(this, SelectedItemsChanged));
                        childBuilder.AddAttribute(45, "SelectedItems", SelectedItems);
                        childBuilder.AddAttribute(46, "SelectionMode", SelectionMode);
                        childBuilder.AddAttribute(47, "NodeCssClassIcon", NodeCssClassIcon);
                        childBuilder.AddAttribute(48, "ShowRootIcon", ShowRootIcon);
                        childBuilder.AddAttribute(49, "RootIconCssCLass", RootIconCssCLass);
                        childBuilder.AddAttribute(50, "ExpandIconCssClass", ExpandIconCssClass);
                        childBuilder.AddAttribute(51, "CollapseIconCssClass", CollapseIconCssClass);
                        childBuilder.CloseComponent();
                    }));
                    groupBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
