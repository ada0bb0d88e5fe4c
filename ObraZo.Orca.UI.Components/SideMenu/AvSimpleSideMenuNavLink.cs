/*
 * Renders one side menu link as an li wrapping an anchor with the given id, href and title.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.SideMenu
{
    public class AvSimpleSideMenuNavLink : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }
        [Parameter]
        public string Url { get; set; }
        [Parameter]
        public string Title { get; set; }
        
        [Parameter]
        public bool IsActive { get; set; }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            int count = 0;
            builder.OpenElement(++count, "li");
            // Works out nothing about which link is current; the caller's IsActive alone adds the
            // active class to the li.
            if(IsActive)
                builder.AddAttribute(++count, "class", "active");
            builder.OpenElement(++count, "a");
            builder.AddAttribute(++count, "id", Id);
            builder.AddAttribute(++count, "href", Url);
            builder.AddContent(++count, Title);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
