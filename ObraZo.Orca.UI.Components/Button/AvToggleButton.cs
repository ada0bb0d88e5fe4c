/*
 * Renders a raw HTML button that switches between an on and an off set of text, icon and theme
 * each time it is clicked. OnInitialized seeds the component's own state from the State parameter.
 * OnParametersSet works out the size and width classes, and SetUI builds the class string, icon
 * markup and label for the current state. OnClickHandler flips the state, rebuilds through SetUI
 * and then reports the new value to the parent. BuildRenderTree only reads the fields that SetUI
 * has prepared.
 */
using System;
using System.Threading.Tasks;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvToggleButton : ComponentBase
    {
        /// <summary>
        /// SetUI fills these placeholders: [THEME] gets the skin theme class, and [MARGIN] gets
        /// either a default margin or nothing.
        /// </summary>
        private const string cDefaultCssClass = "btn btn-[THEME][MARGIN]";
        private const string cIconMarkup = "<i class='[ICONCLASS][MARGIN]'></i>";
        private const string cBtnDefaultMargin = " mb-1";
        private const string cIconDefaultMargin = " me-2";
        private const bool cOnState = true;

        private string btnCssClass;
        private string btnCssSize;
        private string btnCssWidth;
        private string btnIcon;

        private string buttonCssClass;
        /// <summary>
        /// Seeded from State only in OnInitialized and flipped only by clicks, so a later change to
        /// the State parameter does not reach it.
        /// </summary>
        private bool currentState;
        private string currentStateText;
        private string currentStateIconCssClass;

        [Parameter]
        public bool State { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string OnStateText { get; set; }

        [Parameter]
        public ThemeTypeEnum? OnStateTheme { get; set; }

        [Parameter]
        public string OnStateIconCssClass { get; set; }

        [Parameter]
        public string OffStateText { get; set; }

        [Parameter]
        public ThemeTypeEnum? OffStateTheme { get; set; }

        [Parameter]
        public string OffStateIconCssClass { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool IconOnly { get; set; }

        [Parameter]
        public bool IsDefaultMargin { get; set; } = true;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<bool> OnClick { get; set; }

        protected override void OnInitialized()
        {
            currentState = State;
            // Either theme left null falls back to the skin's general button theme.
            OnStateTheme ??= SkinHelper.GetDefaultButtonThemeType();
            OffStateTheme ??= SkinHelper.GetDefaultButtonThemeType();
        }

        protected override void OnParametersSet()
        {
            // Medium size adds no class; any other size becomes "btn-" plus the skin's size
            // suffix.
            btnCssSize = Size == SizeEnum.Medium ? "" : "btn-" + SkinHelper.GetSizeClassBySizeType(Size);
            btnCssWidth = FullWidth ? "w-100" : "";
            SetUI();
        }

        protected async Task OnClickHandler(EventArgs e)
        {
            // The state flips and the fields are rebuilt before the parent is notified, so OnClick
            // receives the new value. Because the callback's receiver is this component, Blazor
            // re-renders it after the handler finishes.
            currentState = !currentState;
            SetUI();

            await OnClick.InvokeAsync(currentState);
        }

        private void SetUI()
        {
            if (currentState)
            {
                // A theme set back to null by a later parameter update falls back to the same
                // default OnInitialized uses.
                btnCssClass = cDefaultCssClass.Replace("[THEME]", SkinHelper.GetThemeClassByThemeType(OnStateTheme ?? SkinHelper.GetDefaultButtonThemeType()));
                currentStateIconCssClass = OnStateIconCssClass;
                // An empty icon class gives empty markup, so the margin replacement that follows
                // changes nothing.
                btnIcon = !string.IsNullOrEmpty(currentStateIconCssClass) ? cIconMarkup.Replace("[ICONCLASS]", currentStateIconCssClass) : "";
                //add margin if we have icon and also text
                if (btnIcon.Length > 0 && !string.IsNullOrEmpty(OnStateText))
                {
                    // For example, icon class bi-check with text On gives <i class='bi-check
                    // me-2'></i>; with no text, the placeholder is simply removed.
                    btnIcon = btnIcon.Replace("[MARGIN]", cIconDefaultMargin);
                }
                else
                {
                    btnIcon = btnIcon.Replace("[MARGIN]", "");
                }

                currentStateText = OnStateText;
            }
            else
            {
                btnCssClass = cDefaultCssClass.Replace("[THEME]", SkinHelper.GetThemeClassByThemeType(OffStateTheme ?? SkinHelper.GetDefaultButtonThemeType()));
                currentStateIconCssClass = OffStateIconCssClass;
                btnIcon = !string.IsNullOrEmpty(currentStateIconCssClass) ? cIconMarkup.Replace("[ICONCLASS]", currentStateIconCssClass) : "";
                //add margin if we have icon and also text
                if (btnIcon.Length > 0 && !string.IsNullOrEmpty(OffStateText))
                {
                    btnIcon = btnIcon.Replace("[MARGIN]", cIconDefaultMargin);
                }
                else
                {
                    btnIcon = btnIcon.Replace("[MARGIN]", "");
                }

                currentStateText = OffStateText;
            }

            if (IsDefaultMargin)
            {
                // For example, a theme class of primary with IsDefaultMargin gives "btn
                // btn-primary mb-1".
                btnCssClass = btnCssClass.Replace("[MARGIN]", cBtnDefaultMargin);
            }
            else
            {
                btnCssClass = btnCssClass.Replace("[MARGIN]", "");
            }

            // Trim removes only the outer spaces left by empty parts. Medium size with no width
            // and no CssClass reduces to the class string alone, while empty parts in the middle
            // leave double spaces between names.
            buttonCssClass = $"{btnCssClass} {btnCssSize} {btnCssWidth} {CssClass}".Trim();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A hidden toggle renders no element at all.
            if (!Visible)
            {
                return;
            }

            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", buttonCssClass);
            // Blazor leaves the disabled attribute out when the value is false.
            builder.AddAttribute(3, "disabled", Disabled);
            builder.AddAttribute(4, "title", Title);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));
            // When the current state has neither text nor an icon, ChildContent is shown instead;
            // each branch uses its own sequence numbers so the diff keeps them apart.
            if (!string.IsNullOrEmpty(currentStateText) || !string.IsNullOrEmpty(currentStateIconCssClass))
            {
                // The cast to MarkupString makes the icon render as an element rather than as
                // literal text.
                builder.AddContent(6, (MarkupString)btnIcon);
                builder.AddContent(7, currentStateText);
            }
            else
            {
                builder.AddContent(8, ChildContent);
            }
            builder.CloseElement();
        }
    }
}
