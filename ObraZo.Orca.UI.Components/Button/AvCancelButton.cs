/*
 * Renders an AvButton preset as a cancel button: the cancel text, title and bi-x-circle-fill icon
 * are fixed, and the other parameters pass through. OnParametersSet supplies a default theme from
 * the skin. When IconOnly is set, it forces a small, non-full-width button with empty text before
 * BuildRenderTree hands the values to AvButton.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvCancelButton : ComponentBase
    {
        /// <summary>
        /// The title keeps the cancel text even when IconOnly empties text, so an icon-only button
        /// still shows it as its tooltip.
        /// </summary>
        private readonly string title = DataDictionary.Cancel;
        #region Members

        private string text = DataDictionary.Cancel;
        #endregion

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }
        [Parameter]
        public SizeEnum Size { get; set; }
        [Parameter]
        public bool FullWidth { get; set; }
        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool IconOnly { get; set; }
        [Parameter]
        public bool Visible { get; set; } = true;

        #region Property

        [Parameter]
        public string? CallbackUrl { get; set; }

        #endregion

        #region Events

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        #endregion

        protected override void OnParametersSet()
        {
            // A null Theme takes the skin's cancel default. AvButton therefore always receives a
            // non-null Theme, so its own Mode-based theme default does not apply.
            Theme ??= SkinHelper.GetCancelButtonDefaultThemeType();

            if (IconOnly)
            {
                Size = SizeEnum.Small;
                text = "";
                FullWidth = false;
            }

            base.OnParametersSet();
        }

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AvButton>(0);
            builder.AddAttribute(1, nameof(AvButton.Text), text);
            // Type Button renders type="button", so a click inside a form does not submit it.
            builder.AddAttribute(2, nameof(AvButton.Type), ButtonTypeEnum.Button);
            builder.AddAttribute(3, nameof(AvButton.Title), title);
            builder.AddAttribute(4, nameof(AvButton.CallbackUrl), CallbackUrl);
            builder.AddAttribute(5, nameof(AvButton.Theme), Theme);
            builder.AddAttribute(6, nameof(AvButton.Size), Size);
            builder.AddAttribute(7, nameof(AvButton.FullWidth), FullWidth);
            builder.AddAttribute(8, nameof(AvButton.IconCssClass), "bi-x-circle-fill");
            builder.AddAttribute(9, nameof(AvButton.Disabled), Disabled);
            builder.AddAttribute(10, nameof(AvButton.Visible), Visible);
            // OnClick is rewrapped with this component as receiver. The caller's handler runs when
            // AvButton raises its OnClick, after AvButton has handled CallbackUrl.
            builder.AddAttribute(11, nameof(AvButton.OnClick), EventCallback.Factory.Create<EventArgs>(this, e => OnClick.InvokeAsync(e)));
            builder.CloseComponent();
        }

        #endregion
    }
}
