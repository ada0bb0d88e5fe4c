/*
 * Renders an icon element followed by either the Title text or ChildContent, optionally wrapped in
 * a span or div chosen by ContainerType. The wrapper is opened before the icon and closed after
 * the content only when ContainerType is not None, so the opening check and the closing check at
 * the end must stay in step.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.UI.Common.EnumDefintion;

namespace ObraZo.Orca.UI.Components.Label
{
	public class AvIconLabel : ComponentBase
	{
		[Parameter]
		public string CssClass { get; set; } = "ctx-icon me-1";
		[Parameter]
		public string IconCssClass { get; set; } = "bi-circle";
		[Parameter]
		public string Title { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public ContainerTypeEnum ContainerType { get; set; }

		[Parameter]
		public string ContainerCssClass { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			int Sequence = 0;
			if (ContainerType != ContainerTypeEnum.None)
			{
				switch (ContainerType)
				{
					case ContainerTypeEnum.Span:
						builder.OpenElement(++Sequence, "span");
						break;
					case ContainerTypeEnum.Div:
						builder.OpenElement(++Sequence, "div");
						break;
					case ContainerTypeEnum.None:
						break;
				}

				// The class attribute has to be added straight after the container is opened,
				// before the icon element, because attributes belong to the element opened most
				// recently.
				if (string.IsNullOrEmpty(ContainerCssClass) is false)
				{
					builder.AddAttribute(++Sequence, "class", ContainerCssClass);
				}
			}
			builder.OpenElement(++Sequence, "i");
			// IconCssClass comes first, so the defaults give "bi-circle ctx-icon me-1".
			builder.AddAttribute(++Sequence, "class", IconCssClass + " " + CssClass);
			builder.CloseElement();
			// A non-empty Title takes precedence, and ChildContent is then not rendered at all.
			if (string.IsNullOrEmpty(Title) is false)
			{
				builder.AddContent(++Sequence, Title);
			}
			else if (ChildContent is not null)
			{
				builder.AddContent(++Sequence, ChildContent);
			}

			if (ContainerType != ContainerTypeEnum.None)
			{
				builder.CloseElement();
			}
		}
	}
}
