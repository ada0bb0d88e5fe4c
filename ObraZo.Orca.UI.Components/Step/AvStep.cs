/*
 * One step of an AvMultiStep: it makes sure it has an Id, registers with the cascading container
 * and takes its theme class from its own Theme or from the container. Clicking it, when Enable is
 * true, makes it the container's active step and then raises OnClicked with its Id. The container
 * can mark it complete or toggle Enable, and each render joins theme, completion and active state
 * into the step's class list.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Step
{
    public class AvStep : ComponentBase, IAvStep
    {
        string themeCssClass;

        [Parameter]
        public string Id { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Description { get; set; }
        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public string TitleCssClass { get; set; } = "mt-2 pb-2";
        [Parameter]
        public string DescriptionCssClass { get; set; } = "txt-sm";
        [Parameter]
        public byte PercentageValue { get; set; } =0;
        [Parameter]
        public bool Enable { get; set; }
        [Parameter]
        public string IconCssClass { get; set; }
        [Parameter]
        public string ItemCssClass { get; set; }
        /// <summary>
        /// Use this property to set a goal as reached, no need to manage if the active step has passed.
        /// </summary>
        [Parameter]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Must come from an enclosing AvMultiStep; OnInitialized and every render dereference it.
        /// </summary>
        [CascadingParameter]
        public AvMultiStep ContainerSteps { get; set; }
        [Parameter]
        public EventCallback<string> OnClicked { get; set; }

        [Parameter]
        public EventCallback<bool> EnableChanged { get; set; }

        protected override void OnInitialized()
        {
            // The Id is filled in before the container sees the step, so registration and
            // OnClicked always carry one.
            if (string.IsNullOrEmpty(Id))
            {
                Id = Utilities.GetSmallUniqueId();
            }

            if (ContainerSteps.Steps.Exists(x => x.Id.Contains(this.Id)))
            {
                this.IsCompleted = true;
            }

            this.ContainerSteps.AddStep(this);
        }

        protected override void OnParametersSet()
        {
            // Recomputed on each parameter update: an explicit Theme gives "av-step-" plus the
            // SkinHelper class name, otherwise the container's StepThemeCssClass is used.
            themeCssClass = Theme == null ? StepThemeCssClass : $"av-step-{SkinHelper.GetThemeClassByThemeType(Theme.Value)}";
        }

        protected async Task StepClicked()
        {
            // This check is what blocks clicks on a disabled step; the anchor's disabled attribute
            // does not stop the handler.
            if (Enable)
            {
                // The container is updated before OnClicked runs, so a handler already sees this
                // step as active.
                ContainerSteps.SetActiveStepByStep(this);
                await OnClicked.InvokeAsync(Id);
            }
        }

        internal void SetCompleteStep()
        {
            IsCompleted = true;
        } 
        /// <summary>
        /// EnableChanged is raised after Enable is set, so a parent bound through Enable and
        /// EnableChanged gets the new value.
        /// </summary>
        internal async Task SetEnableStep(bool enabled = true)
        {
            Enable = enabled;
            await EnableChanged.InvokeAsync(enabled);
        }

        string ActiveCssClass { get { return ContainerSteps.ActiveStep == this ? "active" : null; } }
        string StepThemeCssClass
        {
            get { 
                return ContainerSteps.StepThemeCssClass;
            }
        }

        string CompleteCssClass { get { return IsCompleted ? "complete" : ""; } }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "col");
            __builder.OpenElement(2, "div");
            // Parts are joined with spaces even when empty, e.g. no ItemCssClass, not complete and
            // not active leaves trailing spaces after the theme class, which browsers ignore.
            __builder.AddAttribute(3, "class", "av-step " + themeCssClass + " " + ItemCssClass + " " + CompleteCssClass + " " + ActiveCssClass);
            __builder.OpenElement(4, "a");
            __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StepClicked));
            __builder.AddAttribute(6, "role", "button");
            // Blazor leaves out a boolean attribute whose value is false, so disabled appears only
            // when Enable is false.
            __builder.AddAttribute(7, "disabled", !Enable);
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "av-step-icon");
            if (!string.IsNullOrWhiteSpace(IconCssClass))
            {
                __builder.OpenElement(10, "i");
                __builder.AddAttribute(11, "class", IconCssClass);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            if (!string.IsNullOrWhiteSpace(Title))
            {
                __builder.OpenElement(12, "h4");
                __builder.AddAttribute(13, "class", TitleCssClass);
                __builder.AddContent(14, Title);
                __builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Description))
            {
                __builder.OpenElement(15, "span");
                __builder.AddAttribute(16, "class", DescriptionCssClass);
                __builder.AddContent(17, Description);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
