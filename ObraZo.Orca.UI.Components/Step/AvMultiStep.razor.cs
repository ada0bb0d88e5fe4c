/*
 * Coordinates a multi-step flow. Child steps register through AddStep, the first one registered
 * becomes active, and each step's percentage weight feeds a completion total. Public methods find
 * steps by Id to complete, enable or activate them. The component renders itself as a cascading
 * value around its content, then an optional title and a progress bar whose width is the completed
 * total.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.UI.Components.Step;

public class AvMultiStep : ComponentBase
{
    internal List<AvStep> Steps = new List<AvStep>();

    private string? progressbarCssClass;
    /// <summary>
    /// Sum of PercentageValue over completed steps, used as the progress bar's width and
    /// aria-valuenow.
    /// </summary>
    private byte completedValue;
    /// <summary>
    /// Running sum of every registered step's PercentageValue; AddStep rejects a step that pushes
    /// it above 100.
    /// </summary>
    private byte totalStepValue;

    /// <summary>
    /// Step CSS class derived from Theme in OnInitialized.
    /// </summary>
    internal string? StepThemeCssClass;
    internal IAvStep? ActiveStep { get; private set; }

    [Parameter]
    public string? Id { get; set; } = null!;

    [Parameter]
    public string? Title { get; set; }

    [Parameter]
    public bool ShowCompletedPercentage { get; set; } = false;

    [Parameter]
    public bool ShowProgressbar { get; set; } = false;

    [Parameter]
    public ThemeTypeEnum Theme { get; set; }

    [Parameter]
    public RenderFragment? ProgressTemplate { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public RenderFragment? TitleTemplate { get; set; }

    [Parameter]
    public EventCallback<string> OnStepClicked { get; set; }


    protected override void OnInitialized()
    {
        // A generated Id is used only when none was supplied, so a caller-set Id is kept.
        if (string.IsNullOrEmpty(Id))
            Id = Utilities.GetSmallUniqueId();

        // Theme classes are computed once here; changing Theme after initialization does not
        // update them.
        var themeClass = SkinHelper.GetThemeClassByThemeType(Theme);
        progressbarCssClass = $"bg-{themeClass}";
        StepThemeCssClass = $"av-step-{themeClass}";
    }

    internal void AddStep(IAvStep step)
    {
        // The first step to register becomes active and the completed total starts from zero.
        if (ActiveStep == null)
        {
            SetActiveStepByStep(step);
            completedValue = 0;
        }

        var stepObj = (AvStep)step;
        Steps.Add(stepObj);
        // A step already marked complete at registration counts toward progress immediately.
        completedValue += (byte)(!stepObj.IsCompleted ? 0 : stepObj.PercentageValue);
        // Each step gets this component's OnStepClicked callback as its own OnClicked.
        stepObj.OnClicked = OnStepClicked;

        try
        {
            // Example: weights 40, 30 and 40 pass for the first two (total 70), and the third
            // raises the total to 110, so it is rejected with an ArgumentException; a total below
            // 100 is not rejected.
            totalStepValue += stepObj.PercentageValue;
            if (totalStepValue > 100)
                throw new ArgumentException("AvMultistep: Total percentage value of steps should be 100 percent!");
        }
        catch (Exception)
        {
            throw new ArgumentException("AvMultistep: Total percentage value of steps should be 100 percent!");
        }
    }

    internal void SetActiveStepByStep(IAvStep step)
    {
        if (ActiveStep != step)
        {
            ActiveStep = step;
            StateHasChanged();
        }
    }

    public void SetCompleteStep(string stepId)
    {
        if (Steps.Any(x => x.Id == stepId))
        {
            // The total is rebuilt from scratch rather than incremented, so completing an already
            // completed step does not count it twice. Example: weights 25, 25 and 50 with the
            // first two completed give 50. An unknown stepId changes nothing.
            Steps.First(x => x.Id == stepId).SetCompleteStep();

            //Calculate total completed % value
            this.completedValue = 0;
            foreach (AvStep stepItem in Steps)
            {
                if (stepItem.IsCompleted)
                    this.completedValue += stepItem.PercentageValue;
            }
        }
    }

    public async Task SetEnableStep(string stepId)
    {
        if (Steps.Any(x => x.Id == stepId))
        {
            await Steps.First(x => x.Id == stepId).SetEnableStep(true);
        }
    }

    public async Task SetActiveStepAsync(string stepId)
    {
        if (Steps.Any(x => x.Id == stepId))
        {
            // The target step is enabled before it is made active.
            await Steps.First(x => x.Id == stepId).SetEnableStep(true);
            this.SetActiveStepByStep(Steps.First(x => x.Id == stepId));
        }
    }

    public byte GetTotalCompetedValue => completedValue;

    public string? GetCurrentStep()
    {
        string? stepId = null;
        if (ActiveStep != null)
            stepId = ((AvStep)ActiveStep).Id;
        return stepId;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Cascading this instance lets descendant components receive the parent as a cascading
        // parameter.
        builder.OpenComponent<CascadingValue<AvMultiStep>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)((builder2) =>
        {
            builder2.OpenElement(3, "div");
            builder2.AddAttribute(4, "class", "av-multistep");

            // TitleTemplate takes precedence over Title; a blank Title with no template renders no
            // heading.
            if (TitleTemplate != null)
            {
                builder2.AddContent(5, TitleTemplate);
            }
            else if (!string.IsNullOrWhiteSpace(Title))
            {
                builder2.OpenElement(6, "h3");
                builder2.AddAttribute(7, "class", "av-step-title");
                builder2.AddContent(8, Title);
                builder2.CloseElement();
            }

            builder2.OpenElement(9, "div");
            builder2.AddAttribute(10, "class", "row");
            builder2.AddContent(11, ChildContent);
            builder2.CloseElement();

            // ProgressTemplate replaces the built-in bar entirely; with no template and
            // ShowProgressbar false, no progress is shown.
            if (ProgressTemplate != null)
            {
                builder2.AddContent(12, ProgressTemplate);
            }
            else if (ShowProgressbar)
            {
                builder2.OpenElement(13, "div");
                builder2.AddAttribute(14, "class", "col-12 progress");
                builder2.AddAttribute(15, "role", "progressbar");
                builder2.AddAttribute(16, "aria-label", Title);
                builder2.AddAttribute(17, "aria-valuenow", completedValue);
                builder2.AddAttribute(18, "aria-valuemin", "0");
                builder2.AddAttribute(19, "aria-valuemax", "100");
                builder2.OpenElement(20, "div");
                builder2.AddAttribute(21, "class", "progress-bar progress-bar-striped progress-bar-animated " + progressbarCssClass);
                // Example: a completed total of 50 yields "width: 50%", and with
                // ShowCompletedPercentage the bar also shows "50%".
                builder2.AddAttribute(22, "style", "width: " + completedValue.ToString() + "%");
                builder2.AddContent(23, ShowCompletedPercentage ? completedValue.ToString() + "%" : "");
                builder2.CloseElement();
                builder2.CloseElement();
            }

            builder2.CloseElement();
        }));
        builder.CloseComponent();
    }
}
