/*
 * Renders page headers: PageHeader1 draws a page-title div with an h1 holding an optional icon and
 * the title, followed by a paragraph only when a description is non-blank. The Admin, Guest and
 * Member wrappers each render a PageHeader1 and differ only in how they set its icon: Admin falls
 * back to the default list icon, Guest never passes an icon, and Member shows one only when a
 * class is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.PageHeader
{
    public class PageHeader1 : ComponentBase
    {
        [Parameter]
        public string? PageTitle { get; set; }

        [Parameter]
        public string? PageDescription { get; set; }

        [Parameter]
        public bool IsDefaultIconView { get; set; }

        [Parameter]
        public string? IconCssClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "page-title");
            __builder.OpenElement(2, "h1");
            // IsDefaultIconView wins over IconCssClass; when it is false and IconCssClass is null
            // or empty, no i element is emitted at all. The two branches use separate sequence
            // numbers, so switching between them replaces the icon element.
            if (IsDefaultIconView)
            {
                __builder.OpenElement(3, "i");
                __builder.AddAttribute(4, "class", "bi-list me-2 ctx-brand1");
                __builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(IconCssClass))
            {
                __builder.OpenElement(5, "i");
                // Example: IconCssClass "bi-gear" renders the class "bi-gear me-2 ctx-brand1".
                __builder.AddAttribute(6, "class", $"{IconCssClass} me-2 ctx-brand1");
                __builder.CloseElement();
            }
            __builder.AddContent(7, PageTitle);
            __builder.CloseElement();
            // Whitespace-only descriptions count as absent, a stricter test than the IsNullOrEmpty
            // check used for the icon.
            if (!string.IsNullOrWhiteSpace(PageDescription))
            {
                __builder.OpenElement(8, "p");
                __builder.AddContent(9, PageDescription);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }

    public class AdminPageHeaderDefault : ComponentBase
    {
        [Parameter]
        public string? PageTitle { get; set; }

        [Parameter]
        public string? PageDescription { get; set; }

        [Parameter]
        public string? IconCssClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageHeader1>(0);
            __builder.AddAttribute(1, "PageTitle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageTitle));
            __builder.AddAttribute(2, "PageDescription", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageDescription));
            // The default icon is requested exactly when no class is supplied: null or "" gives
            // "bi-list me-2 ctx-brand1", while "bi-gear" passes through and is rendered by the
            // IconCssClass branch.
            __builder.AddAttribute(3, "IsDefaultIconView", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(string.IsNullOrEmpty(IconCssClass)));
            __builder.AddAttribute(4, "IconCssClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(IconCssClass));
            __builder.CloseComponent();
        }
    }

    public class GuestPageHeaderDefault : ComponentBase
    {
        [Parameter]
        public string? PageTitle { get; set; }

        [Parameter]
        public string? PageDescription { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageHeader1>(0);
            __builder.AddAttribute(1, "PageTitle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageTitle));
            __builder.AddAttribute(2, "PageDescription", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageDescription));
            // With IsDefaultIconView false and no IconCssClass passed, a new PageHeader1 keeps
            // IconCssClass at its null default, so guest headers show the title without an icon.
            __builder.AddAttribute(3, "IsDefaultIconView", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
            __builder.CloseComponent();
        }
    }

    public class MemberPageHeaderDefault : ComponentBase
    {
        [Parameter]
        public string? PageTitle { get; set; }

        [Parameter]
        public string? PageDescription { get; set; }

        [Parameter]
        public string? IconCssClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageHeader1>(0);
            __builder.AddAttribute(1, "PageTitle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageTitle));
            __builder.AddAttribute(2, "PageDescription", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PageDescription));
            // Unlike the admin wrapper, an empty IconCssClass here yields no icon instead of the
            // default one.
            __builder.AddAttribute(3, "IsDefaultIconView", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(false));
            __builder.AddAttribute(4, "IconCssClass", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(IconCssClass));
            __builder.CloseComponent();
        }
    }
}
