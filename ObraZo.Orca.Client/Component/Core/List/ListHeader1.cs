/*
 * Renders a list header as a styled row with two columns: an h2 holding an optional icon and the
 * title, and an action column holding ChildContent. The icon markup is built once in
 * OnInitializedAsync and stored in iconElement, which BuildRenderTree then emits as raw HTML
 * before the title.
 */
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.List
{
    public class ListHeader1 : ComponentBase
    {
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        [Parameter]
        public string Title { get; set; } = DataDictionary.ListData;

        [Parameter]
        public string CssClass { get; set; } = "brand-color-set1";

        [Parameter]
        public string TitleColCssClass { get; set; } = "col-12 col-sm-8 col-md-9 col-lg-11";

        [Parameter]
        public string TitleCssClass { get; set; } = "h3";

        [Parameter]
        public bool ShowIcon { get; set; } = true;

        [Parameter]
        public string? IconCssClass { get; set; }

        [Parameter]
        public string ActionColCssClass { get; set; } = "col-12 col-sm-4 col-md-3 col-lg-1";

        /// <summary>
        /// Holds the icon as an HTML string; it stays empty when ShowIcon is false, so nothing
        /// visible is rendered in its place.
        /// </summary>
        private string iconElement = "";
        private const string cIconDefaultMargin = " me-2";

        protected override Task OnInitializedAsync()
        {
            // Runs only at initialization, so later changes to ShowIcon or IconCssClass don't
            // rebuild the icon. Example: IconCssClass "bi-star" yields an i element with the class
            // string "bi-star me-2".
            if (ShowIcon)
            {
                // The default "bi-list" icon is used when IconCssClass is empty.
                iconElement = "<i class='[ICONCLASS][MARGIN]'></i>".Replace("[ICONCLASS]", string.IsNullOrEmpty(IconCssClass) ? "bi-list" : IconCssClass).Replace("[MARGIN]", cIconDefaultMargin);
            }

            return base.OnInitializedAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CssClass);
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "row");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", TitleColCssClass);
            __builder.OpenElement(6, "h2");
            __builder.AddAttribute(7, "class", TitleCssClass);
            // Cast to MarkupString so the stored tag is inserted as HTML rather than encoded as
            // text; the following space separates it from the title.
            __builder.AddContent(8, (MarkupString)iconElement);
            __builder.AddContent(9, " ");
            __builder.AddContent(10, Title);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\r\n        ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", ActionColCssClass);
            __builder.AddContent(14, ChildContent);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
