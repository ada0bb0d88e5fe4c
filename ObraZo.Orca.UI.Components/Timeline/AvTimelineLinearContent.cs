/*
 * Renders one timeline entry as an li holding a themed node marker, a title and a body. Values
 * come from DataItem when it is set, otherwise from the component's own NodeText,
 * NodeIconCssClass, Label, Data and Theme parameters. The body is ChildContent if given, else the
 * data text through AvTextView.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Viewer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Timeline;
public class AvTimelineLinearContent: ComponentBase
{
	/// <summary>
	/// Data item that draw time line
	/// </summary>
	[Parameter] public AvTimelineLinearItem? DataItem { get; set; }
	/// <summary>
	/// use it when DataItem is null
	/// </summary>
	[Parameter] public string? NodeText { get; set; }
	/// <summary>
	/// use it when DataItem is null
	/// </summary>
	[Parameter] public string? NodeIconCssClass { get; set; }
	/// <summary>
	/// use it when DataItem is null
	/// </summary>
	[Parameter] public string? Label { get; set; }
	/// <summary>
	/// use it when DataItem is null
	/// </summary>
	[Parameter] public string? Data { get; set; }
	/// <summary>
	/// use it when DataItem is null
	/// </summary>
	[Parameter] public ThemeTypeEnum Theme { get; set; }
	/// <summary>
	/// Body content, shown instead of the data text when it is set
	/// </summary>
	[Parameter] public RenderFragment? ChildContent { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "li");
		builder.AddAttribute(1, "class", "av-tllinear-item");
		// The two branches build the same markup but use separate sequence numbers, so the
		// renderer can tell them apart when DataItem switches between null and set.
		if (DataItem != null)
		{
			builder.OpenElement(2, "span");
			builder.AddAttribute(3, "class", "av-tllinear-node bg-" + SkinHelper.GetThemeClassByThemeType(DataItem.Theme));
			// Text wins over the icon: with NodeText "1" and NodeIconCssClass "bi-x" the node
			// shows only "1"; with both empty the node span is left empty.
			if (!string.IsNullOrEmpty(DataItem.NodeText))
			{
				builder.AddContent(4, DataItem.NodeText);
			}
			else if (!string.IsNullOrEmpty(DataItem.NodeIconCssClass))
			{
				builder.OpenElement(5, "i");
				builder.AddAttribute(6, "class", DataItem.NodeIconCssClass);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(7, "\r\n\t\t");
			builder.OpenElement(8, "h3");
			builder.AddAttribute(9, "class", "av-tllinear-title");
			builder.AddContent(10, DataItem.Label);
			builder.CloseElement();
			builder.AddMarkupContent(11, "\r\n\t\t");
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "av-tllinear-body");
			if (ChildContent != null)
			{
				builder.AddContent(14, ChildContent);
			}
			else
			{
				// ShowEmptyText false is passed so an empty Data value adds no placeholder text.
				builder.OpenComponent<AvTextView>(15);
				builder.AddAttribute(16, "Text", DataItem.Data);
				builder.AddAttribute(17, "ShowEmptyText", false);
				builder.CloseComponent();
			}
			builder.CloseElement();
		}
		else
		{
			// Same layout as above, fed from the component's own parameters.
			builder.OpenElement(18, "span");
			builder.AddAttribute(19, "class", "av-tllinear-node bg-" + SkinHelper.GetThemeClassByThemeType(Theme));
			if (!string.IsNullOrEmpty(NodeText))
			{
				builder.AddContent(20, NodeText);
			}
			else if (!string.IsNullOrEmpty(NodeIconCssClass))
			{
				builder.OpenElement(21, "i");
				builder.AddAttribute(22, "class", NodeIconCssClass);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(23, "\r\n\t\t");
			builder.OpenElement(24, "h3");
			builder.AddAttribute(25, "class", "av-tllinear-title");
			builder.AddContent(26, Label);
			builder.CloseElement();
			builder.AddMarkupContent(27, "\r\n\t\t");
			builder.OpenElement(28, "div");
			builder.AddAttribute(29, "class", "av-tllinear-body");
			if (ChildContent != null)
			{
				builder.AddContent(30, ChildContent);
			}
			else
			{
				builder.OpenComponent<AvTextView>(31);
				builder.AddAttribute(32, "Text", Data);
				builder.AddAttribute(33, "ShowEmptyText", false);
				builder.CloseComponent();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
