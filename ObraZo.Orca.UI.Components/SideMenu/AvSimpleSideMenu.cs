/*
 * Renders a side menu header (title, a dashboard link holding the avatar or a fallback icon, and
 * an optional full name) followed by two caller-supplied templates, and cascades itself around all
 * of them. Groups inside the templates take the menu as a cascading parameter, register through
 * AddGroup and on click call SetActiveGroupByGroup, so the menu keeps the single open group in
 * ActiveGroup. Groups read ActiveGroup while rendering to decide whether they show as open.
 */
using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.SideMenu
{
    public class AvSimpleSideMenu : ComponentBase
    {
        /// <summary>
        /// Holds at most one open group; null means every group is closed. Only
        /// SetActiveGroupByGroup changes it.
        /// </summary>
        internal IAvSimpleSideMenuGroup ActiveGroup { get; private set; }
        [Parameter]
        public string MenuTitle { get; set; } = DataDictionary.AdminMenu;
        [Parameter]
        public string DashboardUrl { get; set; }

        [Parameter]
        public RenderFragment TrayHotMenuTemplate { get; set; }

        [Parameter]
        public RenderFragment MenuItemsTemplate { get; set; }
        [Parameter]
        public string AvatarUrl { get; set; }
        [Parameter]
        public string FirstName { get; set; }
        [Parameter]
        public string LastName { get; set; }

        /// <summary>
        /// Filled as groups initialize and never pruned here; SetActiveGroup searches it by Id.
        /// </summary>
        internal List<AvSimpleSideMenuGroup> MenuGroups = new List<AvSimpleSideMenuGroup>();

        internal void AddGroup(IAvSimpleSideMenuGroup group)
        {
            // The cast throws InvalidCastException for any IAvSimpleSideMenuGroup that is not an
            // AvSimpleSideMenuGroup.
            AvSimpleSideMenuGroup avSimpleSideMenuGroup = (AvSimpleSideMenuGroup)group;
            MenuGroups.Add(avSimpleSideMenuGroup);
        }

        internal void SetActiveGroupByGroup(IAvSimpleSideMenuGroup step)
        {
            // Toggles by reference: clicking a closed group opens it and closes the previous one,
            // and clicking the open group again leaves ActiveGroup null.
            if (ActiveGroup != step)
            {
                ActiveGroup = step;
            }
            else
            {
                ActiveGroup = null;
            }
            StateHasChanged();
        }

        public void SetActiveGroup(string stepId)
        {
            // An unknown Id does nothing, the first registered group wins when Ids repeat, and
            // passing the open group's Id closes it.
            if (MenuGroups.Any(x=>x.Id == stepId))
            {
                SetActiveGroupByGroup(MenuGroups.First(x => x.Id == stepId));
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<CascadingValue<AvSimpleSideMenu>>(0);
            __builder.AddAttribute(1, "Value", this);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(3, "ul");
                __builder2.AddAttribute(4, "class", "av-accomenu");
                __builder2.OpenElement(5, "li");
                __builder2.AddAttribute(6, "class", "av-accomenu-title");
                __builder2.OpenElement(7, "div");
                __builder2.AddContent(8, MenuTitle);
                __builder2.AddMarkupContent(9, "\r\n\t\t\t\t");
                __builder2.OpenElement(10, "a");
                __builder2.AddAttribute(11, "href", DashboardUrl);
                if (!string.IsNullOrEmpty(AvatarUrl))
                {
                    __builder2.OpenElement(12, "img");
                    __builder2.AddAttribute(13, "class", "w-50 rounded-circle shadow-sm");
                    __builder2.AddAttribute(14, "src", AvatarUrl);
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.AddMarkupContent(15, "<i class=\"bi-person-circle me-2\" aria-hidden=\"true\"></i>");
                }
                __builder2.CloseElement();
                // The name line appears when either name is set; with only LastName set, it
                // renders the non-breaking space in front of the last name.
                if (!string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName))
                {
                    __builder2.OpenElement(16, "div");
                    __builder2.AddAttribute(17, "class", "m-0");
                    __builder2.AddContent(18, FirstName);
                    __builder2.AddContent(19, "\u00A0");
                    __builder2.AddContent(20, LastName);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(21, "\r\n\t\t");
                // Both templates sit inside the same ul as the title item, so their items become
                // its siblings.
                __builder2.AddContent(22, TrayHotMenuTemplate);
                __builder2.AddMarkupContent(23, "\r\n\t\t");
                __builder2.AddContent(24, MenuItemsTemplate);
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }
}
