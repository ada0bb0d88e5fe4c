/*
 * Renders an edit button by delegating to AvButton with a pencil icon, the edit label as text and
 * title, and a plain button type. OnParametersSet runs before each render and adjusts the parent's
 * values. BuildRenderTree then forwards those values, plus a click relay, to AvButton.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvEditButton : ComponentBase
    {

        private string text = DataDictionary.Edit;
        private readonly string title = DataDictionary.Edit;
        private readonly string iconCssClass = "bi-pencil-fill";


        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool IconOnly { get; set; } = false;

        [Parameter]
        public string CallbackUrl { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // Fills the skin's edit default only when the parent left Theme null, so an explicit
            // theme wins.
            Theme ??= SkinHelper.GetEditButtonDefaultThemeType();

            // Icon-only mode overrides the parent's choices. For example, IconOnly true with Size
            // Large and FullWidth true reaches AvButton as ExTraSmall, false and an empty text,
            // while title still carries the label.
            if (IconOnly)
            {
                Size = SizeEnum.ExTraSmall;
                text = "";
                FullWidth = false;
            }
            base.OnParametersSet();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match each attribute across
            // renders.
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", text);
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Button);
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "CallbackUrl", CallbackUrl);
            builder.AddAttribute(5, "Theme", Theme);
            builder.AddAttribute(6, "Size", Size);
            builder.AddAttribute(7, "FullWidth", FullWidth);
            builder.AddAttribute(8, "IconCssClass", iconCssClass);
            builder.AddAttribute(9, "Disabled", Disabled);
            builder.AddAttribute(10, "Visible", Visible);
            // Relays AvButton's click to the parent's OnClick with the same EventArgs. The
            // callback is bound to this component as receiver.
            builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<EventArgs>(this, (EventArgs e) => OnClick.InvokeAsync(e)));
            builder.CloseComponent();
        }

    }
}
