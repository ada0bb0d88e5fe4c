/*
 * Renders a "new" action button by delegating to AvButton with a plus-circle icon, the new label
 * as text and title, and a plain button type. OnParametersSet runs before each render, resolves
 * the theme and applies the icon-only overrides. BuildRenderTree then hands the resulting values
 * and a click relay to AvButton.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvNewButton : ComponentBase
    {
        private string text = DataDictionary.New;
        private readonly string title = DataDictionary.New;
        private readonly string iconCssClass = "bi-plus-circle-fill";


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
            // Fills the skin's new-button default only when the parent gave no theme.
            Theme ??= SkinHelper.GetNewButtonDefaultThemeType();

            // In icon-only mode the parent's Size and FullWidth are ignored. For example, Size
            // Medium and FullWidth true become ExTraSmall and false, and the text is emptied while
            // the title keeps the label.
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
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, "Text", text);
            // A plain button type means a click does not submit an enclosing form.
            builder.AddAttribute(2, "Type", ButtonTypeEnum.Button);
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "CallbackUrl", CallbackUrl);
            builder.AddAttribute(5, "Theme", Theme);
            builder.AddAttribute(6, "Size", Size);
            builder.AddAttribute(7, "FullWidth", FullWidth);
            builder.AddAttribute(8, "IconCssClass", iconCssClass);
            builder.AddAttribute(9, "Disabled", Disabled);
            builder.AddAttribute(10, "Visible", Visible);
            // Relays the click and its EventArgs to the parent's OnClick, using this component as
            // the callback receiver.
            builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<EventArgs>(this, (EventArgs e) => OnClick.InvokeAsync(e)));
            builder.CloseComponent();
        }

    }
}
