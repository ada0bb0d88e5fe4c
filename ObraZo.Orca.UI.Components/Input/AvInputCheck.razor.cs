/*
 * Renders one themed checkbox inside a label and a wrapper div, built directly with a
 * RenderTreeBuilder. OnInitialized fixes the theme class and sets the wrapper's required-state
 * class from the initial Value. When the user clicks, HandleUpdate recomputes that wrapper class
 * from the new checked state and then passes the value to the parent through ValueChanged.
 * BuildRenderTree picks one of four input variants from Value and Disabled, expressing checked and
 * disabled by including or leaving out those attributes. Disabled variants get no change handler.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Input
{
    public class AvInputCheck : ComponentBase
    {
        /// <summary>
        /// Each instance gets a generated id unless the parent supplies one. The label's for and
        /// the input's id both use it, so clicking the title toggles the box.
        /// </summary>
        [Parameter] public string Id { get; set; } = Utilities.GetSmallUniqueId();
        [Parameter] public bool Value { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public EventCallback<bool> ValueChanged { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public ThemeTypeEnum? Theme { get; set; }

        /// <summary>
        /// Computed only in OnInitialized, so a later change to the Theme parameter does not change
        /// this class.
        /// </summary>
        private string themeClass;

        /// <summary>
        /// Wrapper class. It is set from Value at initialization and from the user's change event
        /// afterwards, but not from later Value parameter updates.
        /// </summary>
        private string controlCssClass;

        #region Life Cycle

        protected override void OnInitialized()
        {
            // Resolving a null Theme here makes the Theme.Value read on the next line safe.
            Theme ??= SkinHelper.GetDefaultTheme();
            themeClass = "av-chk-" + SkinHelper.GetThemeClassByThemeType(Theme.Value);
            SetUICssClass(Value);
        }
        #endregion

        #region Re-Render and Event Handling
        protected async Task HandleUpdate(ChangeEventArgs e)
        {
            // A checkbox change event carries the new checked state, which is converted to bool.
            // The wrapper class is updated before the parent is notified.
            SetUICssClass(Convert.ToBoolean(e.Value));
            await ValueChanged.InvokeAsync(Convert.ToBoolean(e.Value));
        }

        private void SetUICssClass(bool checkedValue)
        {
            // Example: with IsRequired and CssClass "x", a checked box gives "x required-filled"
            // and an unchecked one gives "x required". A null CssClass yields just " required".
            if(IsRequired)
                controlCssClass = checkedValue ? CssClass + " required-filled" : CssClass + " required";
            else
                controlCssClass = CssClass;
        }
        #endregion

        #region Render Elements
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", controlCssClass);

            __builder.OpenElement(2, "label");
            __builder.AddAttribute(3, "for", Id);
            __builder.AddAttribute(4, "class", "av-checkbox " + themeClass);
            __builder.AddContent(5, Title);
            // Each of the four branches uses its own sequence numbers, because the rendered
            // attribute set differs between them.
            if (Value)
            {
                if (Disabled)
                {
                    __builder.OpenElement(6, "input");
                    __builder.AddAttribute(7, "id", Id);
                    __builder.AddAttribute(8, "type", "checkbox");
                    __builder.AddAttribute(9, "checked");
                    __builder.AddAttribute(10, "disabled");
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(11, "input");
                    __builder.AddAttribute(12, "id", Id);
                    __builder.AddAttribute(13, "type", "checkbox");
                    __builder.AddAttribute(14, "checked");
                    __builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => HandleUpdate(e)));
                    __builder.CloseElement();
                }
            }
            else
            {
                if (Disabled)
                {
                    __builder.OpenElement(16, "input");
                    __builder.AddAttribute(17, "id", Id);
                    __builder.AddAttribute(18, "type", "checkbox");
                    __builder.AddAttribute(19, "disabled");
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(20, "input");
                    __builder.AddAttribute(21, "id", Id);
                    __builder.AddAttribute(22, "type", "checkbox");
                    __builder.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => HandleUpdate(e)));
                    __builder.CloseElement();
                }
            }
            // The checkmark span sits inside the label after the input, where the checkbox styling
            // can target it.
            __builder.AddMarkupContent(24, "<span class=\"checkmark\"></span>");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #endregion
    }
}
