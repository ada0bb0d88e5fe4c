/*
 * Blazor component that writes one HTML option element. Its value attribute is Value.ToString()
 * and its text is Text.ToString(), so both must be non-null. It carries the class from CssClass
 * and gets a selected attribute only when Selected is true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.DropDown
{
    public class AvDropdownItem : ComponentBase
    {
       
        [Parameter]
        public object Value {  get; set; }
        [Parameter]
        public object Text {  get; set; }
        [Parameter]
        public bool Selected { get; set; }
        [Parameter]
        public string CssClass { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The two branches use different sequence numbers (0–4 and 5–8), so Blazor's diff
            // treats them as different frames and replaces the option when Selected flips.
            if (this.Selected)
            {

                __builder.OpenElement(0, "option");
                __builder.AddAttribute(1, "value", this.Value.ToString());
                __builder.AddAttribute(2, "class", CssClass);
                // The name-only overload adds a boolean attribute with value true, which renders
                // as a bare selected.
                __builder.AddAttribute(3, "selected");
                __builder.AddContent(4, this.Text.ToString() );
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(5, "option");
                __builder.AddAttribute(6, "value", this.Value.ToString());
                __builder.AddAttribute(7, "class", CssClass);
                __builder.AddContent(8, this.Text.ToString() );
                __builder.CloseElement();

            }
            
            
        }
    }
}
