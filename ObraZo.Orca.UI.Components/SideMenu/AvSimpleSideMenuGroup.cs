/*
 * A collapsible group of the side menu: on init it makes sure it has an Id and registers with the
 * enclosing AvSimpleSideMenu, and clicking its header asks the menu to toggle it as the active
 * group. While rendering it compares itself with the menu's ActiveGroup to add the open class to
 * both the item and its submenu list.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.SideMenu
{
    public class AvSimpleSideMenuGroup : ComponentBase, IAvSimpleSideMenuGroup
    {
        [Parameter]
        public string Id { get; set; }
        
        [Parameter]
        public string IconCssClass { get; set; } = "bi-gear";

        [Parameter]
        public string ArrowIconCssClass { get; set; } = "bi-chevron-down";
        
        [Parameter]
        public string GroupName { get; set; }
        
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public bool Visible { get; set; }

        /// <summary>
        /// Must come from an enclosing AvSimpleSideMenu; without it OnInitialized throws a
        /// NullReferenceException.
        /// </summary>
        [CascadingParameter]
        public AvSimpleSideMenu SideMenu { get; set; }

        protected override void OnInitialized()
        {
            // The Id is filled in before registering, so SetActiveGroup and the rendered li id
            // both have a value.
            if (string.IsNullOrEmpty(Id))
            {
                Id = Utilities.GetSmallUniqueId();
            }
            SideMenu.AddGroup(this);
        }

        internal void GroupClicked()
        {
            SideMenu.SetActiveGroupByGroup(this);
        }

        /// <summary>
        /// A null class makes Blazor leave the attribute off, so a closed group's li has no class.
        /// </summary>
        string OpenStateCssClass { get { return SideMenu.ActiveGroup == this ? "open" : null; } }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // A hidden group renders nothing but is still registered, because OnInitialized runs
            // either way.
            if (Visible)
            {
                __builder.OpenElement(0, "li");
                __builder.AddAttribute(1, "id", Id);
                __builder.AddAttribute(2, "class", OpenStateCssClass);
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "dropdownlink");
                __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GroupClicked));
                __builder.OpenElement(6, "i");
                __builder.AddAttribute(7, "class", IconCssClass + " me-2");
                __builder.AddAttribute(8, "aria-hidden", "true");
                __builder.CloseElement();
                __builder.AddContent(9, GroupName);
                __builder.AddMarkupContent(10, "\r\n            ");
                __builder.OpenElement(11, "i");
                __builder.AddAttribute(12, "class", ArrowIconCssClass + " arrow-icon");
                __builder.AddAttribute(13, "aria-hidden", "true");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(14, "\r\n        ");
                __builder.OpenElement(15, "ul");
                // Gives "submenuItems open" when open; when closed the concatenation is
                // "submenuItems " and TrimEnd drops the trailing space.
                __builder.AddAttribute(16, "class", ("submenuItems " + OpenStateCssClass).TrimEnd());
                __builder.AddContent(17, ChildContent);
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
