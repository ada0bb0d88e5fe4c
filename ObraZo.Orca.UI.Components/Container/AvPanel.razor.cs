/*
 * Renders a card with a header, a body and an optional footer; the header holds collapse and
 * remove buttons, an optional icon and a title. Collapse state lives in closedState and in the CSS
 * class fields that Hide and Show set. The lifecycle methods choose between Hide and Show from the
 * Collapsed parameter and, when AutoSaveState is set, from a value kept in browser local storage
 * under Id. Each Hide or Show writes that value back, and removal only sets Visible to false,
 * after which BuildRenderTree emits nothing.
 */
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Container
{

    public class AvPanel : ComponentBase
    {

        [Inject]
        IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string CssClass { get; set; }


        [Parameter]
        public string CssClassAdditional { get; set; }


        [Parameter]
        public string BackgroundCssClass { get; set; } = "av-panel-bg";

        [Parameter]
        public string ShadowCssClass { get; set; } = "av-panel-shd";


        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public string HeaderCssClass { get; set; }

        [Parameter]
        public string IconCssClass { get; set; }

        [Parameter]
        public bool IsRemovable { get; set; }

        [Parameter]
        public bool IsCloseFooter { get; set; } = true;

        [Parameter]
        public bool IsCollapsible { get; set; } = true;

        [Parameter]
        public bool Collapsed { get; set; }

        [Parameter]
        public bool AutoSaveState { get; set; }

        [Parameter]
        public string TitleCssClass { get; set; } = "card-title";

        [Parameter]
        public string CollapseButtonCssClass { get; set; } = "btn btn-sm btn-outline-dark";

        [Parameter]
        public string RemoveButtonCssClass { get; set; } = "btn btn-sm btn-outline-dark";

        [Parameter]
        public string BodyCssClass { get; set; } = "card-body";

        [Parameter]
        public string FooterCssClass { get; set; } = "card-footer";

        [Parameter]
        public bool Visible { get; set; } = true;


        [Parameter]
        public RenderFragment TitleTemplate { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public RenderFragment FooterTemplate { get; set; }

        [Parameter]
        public EventCallback OnHide { get; set; }

        [Parameter]
        public EventCallback OnShow { get; set; }

        [Parameter]
        public EventCallback OnRemove { get; set; }


        private string statCssClass = "";
        private string footerStatCssClass = "";
        private string headerCssClass = "";
        private bool closedState = false;


        /// <summary>
        /// OnInitialized replaces these placeholders. A null replacement, such as an unset
        /// CssClassAdditional, removes its placeholder, and Trim drops the resulting trailing
        /// space.
        /// </summary>
        const string cCardCssClass = "card card-[THEME] card-outline [BG] [SHADOW] [ADD]";


        protected override void OnInitialized()
        {
            // Setting a default Theme first lets Theme.Value below be read without a null check.
            Theme = Theme ?? SkinHelper.GetDefaultTheme();

            // Only a null CssClass is built from the template. Any supplied value, even an empty
            // one, is used as is, and the theme, background, shadow and additional classes are
            // then ignored.
            if (CssClass == null)
            {
                CssClass = cCardCssClass.Replace("[THEME]", SkinHelper.GetThemeClassByThemeType(Theme.Value))
                                        .Replace("[ADD]", CssClassAdditional)
                                        .Replace("[BG]", BackgroundCssClass)
                                        .Replace("[SHADOW]", ShadowCssClass)
                                        .Trim();

            }

            // TrimEnd removes the trailing space when HeaderCssClass is null or empty.
            headerCssClass = "card-header " + HeaderCssClass;
            headerCssClass = headerCssClass.TrimEnd();

            // When AutoSaveState is set, Hide also records the closed state in local storage.
            if (Collapsed)
            {
                Hide();
                return;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Restores the saved state only when Collapsed is not already set. bool.TryParse
            // ignores case and reads the text that Show and Hide write. Stored text that does not
            // parse as true collapses the panel, because isOpen is false after a failed parse.
            if (!Collapsed && AutoSaveState)
            {
                var savedOpenState = await JSRuntime.GetFromLocalStorage(Id);
                bool.TryParse(savedOpenState, out bool isOpen);
                if (!isOpen)
                {
                    // Kept in Collapsed so OnParametersSet, which runs next, leaves the panel closed.
                    Collapsed = true;
                    Hide();
                }
            }
        }


        protected override void OnParametersSet()
        {

            // Runs on every parameter set, so the panel follows Collapsed again each time the
            // parent re-renders; HandleClose does not change Collapsed.
            if (Collapsed)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        protected async Task HandleOpen()
        {
            // Cleared so the next parameter set does not close again a panel that a closed saved
            // state had collapsed.
            Collapsed = false;
            // When AutoSaveState is set, Show also writes the open state to storage.
            Show();
            await OnShow.InvokeAsync(null);
        }

        protected async Task HandleClose()
        {
            Hide();
            await OnHide.InvokeAsync(null);
        }

        protected async Task HandleRemove()
        {
            // Visible is a parameter, so a later parameter set from the parent can show the panel
            // again.
            Visible = false;
            await OnRemove.InvokeAsync(null);
        }

        /// <summary>
        /// Hide Panel Body
        /// </summary>
        [Obsolete("This Method is obsolete. Use IsCollapsed property instead.")]
        public void Hide()
        {
            closedState = true;
            statCssClass = "d-none";
            // The footer is hidden with the body only when IsCloseFooter is set; otherwise it
            // stays visible while the body is collapsed.
            if (IsCloseFooter)
            {
                footerStatCssClass = "d-none";
            }
            if (AutoSaveState)
            {
                // Stores the bool's string form, which OnInitializedAsync parses back.
                JSRuntime.SetInLocalStorage(Id, false.ToString());
            }
        }

        /// <summary>
        /// Open Panel Body
        /// </summary>
        [Obsolete("This Method is obsolete. Use IsCollapsed property instead.")]
        public void Show()
        {
            closedState = false;
            statCssClass = "";
            if (IsCloseFooter)
            {
                footerStatCssClass = "";
            }
            if (AutoSaveState)
            {
                JSRuntime.SetInLocalStorage(Id, true.ToString());
            }
        }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A removed panel, or one whose Visible parameter is false, emits no markup at all.
            if (!Visible)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", CssClass);

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", headerCssClass);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "float-end");
            // RenderHeaderButton takes six consecutive sequence numbers: the open button uses 6 to
            // 11, the close button 12 to 17, the remove button 18 to 23, and the icon starts at
            // 24. Giving open and close distinct numbers makes the renderer treat them as
            // different elements.
            if (IsCollapsible)
            {
                if (closedState)
                {
                    RenderHeaderButton(builder, 6, CollapseButtonCssClass, "open", HandleOpen, "bi-plus");
                }
                else
                {
                    RenderHeaderButton(builder, 12, CollapseButtonCssClass, "close", HandleClose, "bi-dash");
                }
            }
            if (IsRemovable)
            {
                RenderHeaderButton(builder, 18, RemoveButtonCssClass + " ms-1", "remove", HandleRemove, "bi-x");
            }
            builder.CloseElement();

            if (!string.IsNullOrEmpty(IconCssClass))
            {
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "float-start me-2");
                builder.OpenElement(26, "i");
                builder.AddAttribute(27, "class", IconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", TitleCssClass);
            // A TitleTemplate takes precedence over the plain Title text.
            if (TitleTemplate != null)
            {
                builder.AddContent(30, TitleTemplate);
            }
            else
            {
                builder.AddContent(31, Title);
            }
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(32, "\r\n        ");

            builder.OpenElement(33, "div");
            // Collapsing only adds d-none, so ChildContent is still rendered while hidden and its
            // components keep their state.
            builder.AddAttribute(34, "class", BodyCssClass + " " + statCssClass);
            builder.AddContent(35, ChildContent);
            builder.CloseElement();

            // The footer section appears only when a FooterTemplate is given, and it carries the
            // same hiding class as the body when IsCloseFooter applies.
            if (FooterTemplate != null)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", FooterCssClass + " " + footerStatCssClass);
                builder.AddContent(38, FooterTemplate);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// EventCallback.Factory.Create with this component as receiver makes the panel re-render
        /// after the handler finishes, so the new closedState swaps the open and close buttons.
        /// </summary>
        private void RenderHeaderButton(RenderTreeBuilder builder, int sequence, string cssClass, string title, Func<Task> onClick, string iconCssClass)
        {
            builder.OpenElement(sequence, "button");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, "type", "button");
            builder.AddAttribute(sequence + 3, "title", title);
            builder.AddAttribute(sequence + 4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddMarkupContent(sequence + 5, $"<i class=\"{iconCssClass}\"></i>");
            builder.CloseElement();
        }

    }

}
