/*
 * Renders one Bootstrap-style HTML button whose text, icon and theme come either from a preset
 * Mode or from parameters. OnInitialized fills Title and, for each preset Mode, the text, icon and
 * a default theme. OnParametersSet then rebuilds the class strings and icon markup on every
 * parameter update, and MakeCssClass joins them into the class attribute that BuildRenderTree
 * reads. A click runs OnClickHandler, which may disable the button and show a spinner, navigates
 * when CallbackUrl is set, then invokes OnClick. The spinner stays until StopProgress is called
 * from outside, which clears inProgress and re-renders.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.Button
{
    public class AvButton : ComponentBase
    {
        #region Members

        /// <summary>
        /// Template for the button class. In OnParametersSet, [THEME] is replaced by the skin's
        /// theme class and [MARGIN] by cBtnDefaultMargin or by nothing.
        /// </summary>
        private const string cDefaultCssClass = "btn btn-[THEME][MARGIN]";
        /// <summary>
        /// Raw HTML for the icon. [ICONCLASS] takes IconCssClass, and [MARGIN] takes
        /// cIconDefaultMargin only when the button also has text, so an icon-only button has no
        /// gap.
        /// </summary>
        private const string cIconMarkup = "<i class='[ICONCLASS][MARGIN]'></i>";

        private const string cBtnDefaultMargin = " mb-1";
        private const string cIconDefaultMargin = " me-2";
        #endregion

        #region Injections

        [Inject]
        public NavigationManager NavigationManager { get; set; }
        [Inject]
        public IJSRuntime JsRuntime { get; set; }

        #endregion

        #region Designer Properties

        [Parameter]
        public string? Text { get; set; }
        [Parameter]
        public string? Title { get; set; }
        [Parameter]
        public ButtonTypeEnum Type { get; set; }
        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }
        [Parameter]
        public SizeEnum Size { get; set; }

        #endregion

        #region Properties

        [Parameter]
        public bool FullWidth { get; set; }
        [Parameter]
        public string? CssClass { get; set; }
        [Parameter]
        public bool Visible { get; set; } = true;
        [Parameter]
        public bool Disabled { get; set; }
        [Parameter]
        public bool AutoDisable { get; set; }
        [Parameter]
        public string? IconCssClass { get; set; }
        [Parameter]
        public bool AutoShowProgress { get; set; }
        [Parameter]
        public string? ProgressCssClass { get; set; }
        [Parameter]
        public bool IsDefaultMargin { get; set; } = true;
        [Parameter]
        public ButtonMode Mode { get; set; }
        [Parameter]
        public string? CallbackUrl { get; set; }

        #endregion

        #region Web App content

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        #endregion

        #region Events

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        #endregion

        /// <summary>
        /// Runs once, before the first OnParametersSet. Title is copied from the caller's Text
        /// before the Mode switch, so a preset that replaces Text leaves Title as the caller gave
        /// it. Each preset overwrites Text and IconCssClass but sets Theme only when the caller
        /// left it null. Custom keeps the caller's text and icon.
        /// </summary>
        protected override void OnInitialized()
        {
            if (Title == null)
            {
                Title = Text;
            }

            // progressClass is the spinner's colour class. It starts null, so it always becomes
            // text-light here.
            if (this.progressClass == null)
            {
                this.progressClass = "text-light";
            }

            switch (Mode)
            {
                case ButtonMode.New:
                    Text = DataDictionary.New;
                    IconCssClass = "bi-plus-circle-fill";
                    Theme ??= ThemeTypeEnum.Info;
                    break;
                case ButtonMode.Edit:
                    Text = DataDictionary.Edit;
                    IconCssClass = "bi-pencil-fill";
                    Theme ??= ThemeTypeEnum.Primary;
                    break;
                case ButtonMode.Save:
                    Text = DataDictionary.Save;
                    IconCssClass = "bi-save-fill";
                    Theme ??= ThemeTypeEnum.Info;
                    break;
                case ButtonMode.Update:
                    Text = DataDictionary.Update;
                    IconCssClass = "bi-save-fill";
                    Theme ??= ThemeTypeEnum.Success;
                    break;
                case ButtonMode.Cancel:
                    Text = DataDictionary.Cancel;
                    IconCssClass = "bi-x-circle-fill";
                    Theme ??= ThemeTypeEnum.Danger;
                    break;
                case ButtonMode.Delete:
                    Text = DataDictionary.Delete;
                    IconCssClass = "bi-trash";
                    Theme ??= ThemeTypeEnum.Warning;
                    break;
                case ButtonMode.Filter:
                    Text = DataDictionary.Filter;
                    IconCssClass = "bi-funnel-fill";
                    Theme ??= ThemeTypeEnum.Dark;
                    break;
                case ButtonMode.Search:
                    Text = DataDictionary.Search;
                    IconCssClass = "bi-search";
                    Theme ??= ThemeTypeEnum.Dark;
                    break;
                case ButtonMode.Refresh:
                    Text = DataDictionary.Refresh;
                    IconCssClass = "bi-arrow-clockwise";
                    Theme ??= ThemeTypeEnum.Info;
                    break;
                case ButtonMode.View:
                    Text = DataDictionary.View;
                    IconCssClass = "bi-eye";
                    Theme ??= ThemeTypeEnum.Info;
                    break;
                case ButtonMode.Setting:
                    Text = DataDictionary.Settings;
                    IconCssClass = "bi-gear";
                    Theme ??= ThemeTypeEnum.Info;
                    break;
                case ButtonMode.Custom:
                    Theme ??= ThemeTypeEnum.Info;
                    break;
            }
        }


        #region Css classes

        private string progressSizeClass = "spinner-border-sm";
        private string? progressClass;
        private string? btnCssClass;
        private string? btnCssSize;
        private string? btnCssWidth;
        private string? btnIcon;
        private string? buttonCssClass;

        #endregion

        #region Control imperatives

        private bool inProgress = false;

        #endregion

        #region OnParametersSet

        protected override void OnParametersSet()
        {
            // Theme is still null for a Mode value not handled in OnInitialized; that case falls
            // back to the same theme as Custom.
            btnCssClass = cDefaultCssClass.Replace("[THEME]", SkinHelper.GetThemeClassByThemeType(Theme ?? ThemeTypeEnum.Info));
            // Medium size adds no class; any other size becomes "btn-" plus the skin's size
            // suffix.
            btnCssSize = Size == SizeEnum.Medium ? "" : "btn-" + SkinHelper.GetSizeClassBySizeType(Size);
            btnCssWidth = FullWidth ? "w-100" : "";
            btnIcon = !string.IsNullOrEmpty(IconCssClass) ? cIconMarkup.Replace("[ICONCLASS]", IconCssClass) : "";

            // With IconCssClass "bi-eye" and Text "View", btnIcon becomes <i class='bi-eye
            // me-2'></i>. With no Text it becomes <i class='bi-eye'></i>. With no icon it stays
            // empty, and both Replace calls leave it empty.
            if (btnIcon.Length > 0 && !string.IsNullOrEmpty(Text))
                btnIcon = btnIcon.Replace("[MARGIN]", cIconDefaultMargin);
            else
                btnIcon = btnIcon.Replace("[MARGIN]", "");

            if (IsDefaultMargin)
                btnCssClass = btnCssClass.Replace("[MARGIN]", cBtnDefaultMargin);
            else
                btnCssClass = btnCssClass.Replace("[MARGIN]", "");

            // Large buttons use the full-size spinner, and every other size gets the small spinner
            // class. The value is reset on each call, so changing Size back and forth is handled.
            if (Size == SizeEnum.Large)
                progressSizeClass = "";
            else
                progressSizeClass = "spinner-border-sm";

            // MakeCssClass must run last because it reads btnCssClass, btnCssSize and btnCssWidth
            // as set above.
            MakeCssClass();
        }
        #endregion

        #region onclick
        /// <summary>
        /// Bound to the button's onclick in BuildRenderTree. The steps run in order: optional
        /// disabling, progress display, navigation, then the caller's OnClick.
        /// </summary>
        protected async Task OnClickHandler(EventArgs e)
        {
            if (AutoDisable)
                Disabled = true;

            inProgress = AutoShowProgress;
            // Re-rendering before any awaited work makes the disabled state and spinner visible
            // while navigation and the OnClick handler run.
            if (inProgress || Disabled) StateHasChanged();

            if (!string.IsNullOrWhiteSpace(CallbackUrl))
            {
                // A value starting with # is passed to the JavaScript function gotoBookmark. Any
                // other value goes to NavigationManager.NavigateTo. OnClick is invoked after
                // either one.
                if (CallbackUrl.StartsWith('#'))
                    await JsRuntime!.InvokeVoidAsync("gotoBookmark", CallbackUrl);
                else
                    NavigationManager!.NavigateTo(CallbackUrl);
            }

            await OnClick.InvokeAsync(e);
        }

        /// <summary>
        /// Public so a parent holding a reference to this component can end the spinner once its
        /// own work finishes. Pass alsoEnable to undo AutoDisable as well. StateHasChanged is
        /// needed because this call does not come from a UI event.
        /// </summary>
        public void StopProgress(bool alsoEnable = false)
        {
            inProgress = false;
            if (alsoEnable) Disabled = false;

            StateHasChanged();
        }
        #endregion


        #region make css class
        private void MakeCssClass()
        {
            // With theme class X, default margin, Medium size, no FullWidth and no CssClass, the
            // empty parts leave trailing spaces in "btn btn-X mb-1". Trim removes them, giving
            // "btn btn-X mb-1".
            buttonCssClass = $"{btnCssClass} {btnCssSize} {btnCssWidth} {CssClass}".Replace("  ", " ").Trim();
        }
        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // An invisible button renders nothing at all, not even an empty element.
            if (!Visible)
                return;

            builder.OpenElement(0, "button");
            // For example, ButtonTypeEnum.Button renders type="button".
            builder.AddAttribute(1, "type", Type.ToString().ToLower());
            builder.AddAttribute(2, "class", buttonCssClass);
            // Blazor omits a boolean attribute whose value is false, so disabled appears only when
            // Disabled is true.
            builder.AddAttribute(3, "disabled", Disabled);
            builder.AddAttribute(4, "title", Title);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler));

            // Text or an icon takes precedence. ChildContent is rendered only when both are empty.
            // btnIcon is emitted as raw markup, not as encoded text.
            if (!string.IsNullOrEmpty(Text) || !string.IsNullOrEmpty(IconCssClass))
            {
                builder.AddContent(6, (MarkupString)btnIcon!);
                builder.AddContent(7, Text);
            }
            else
            {
                builder.AddContent(8, ChildContent);
            }

            // The spinner sits inside the button after the label. Its visually-hidden span carries
            // the please-wait text for screen readers.
            if (inProgress)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", $"spinner-border ms-2 {progressClass} {progressSizeClass}");
                builder.AddAttribute(11, "role", "status");
                builder.OpenElement(12, "span");
                builder.AddAttribute(13, "class", "visually-hidden");
                builder.AddContent(14, DataDictionary.PleaseWait);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        #endregion
    }
}
