/*
 * Shows a countdown as a striped progress bar whose width and label shrink on each tick of a
 * System.Timers.Timer. Start sets the total and starting seconds and replaces any running timer.
 * Each tick decrements the count, pushes the remaining time as text and as seconds through the two
 * callbacks, and re-renders through InvokeAsync because ticks arrive off the render dispatcher.
 * When the count passes zero the timer stops and OnStop is raised. With AutoStart, initialisation
 * calls Start with CountDownSeconds and StartSeconds.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Timers;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvCountdown : ComponentBase, IDisposable
{
    #region Private Var
    private System.Timers.Timer timer;
    private int countdownSeconds;
    private string cssProgressColor;
    private int countDownTimerSeconds;
    private string TimeValue;
    private int currentValuePercent = 100;
    private string cssAnimated = "";
    #endregion

    #region Parameter
    [Parameter] public int CountDownSeconds { get; set; } = 120;
    [Parameter] public string Title { get; set; }
    [Parameter] public string TitleCssClass { get;set; }
    [Parameter] public bool ShowDefaultTitle { get; set; } = false;
    [Parameter] public int StartSeconds { get; set; } = 120;
    [Parameter] public bool AutoStart { get; set; } = false;
    [Parameter] public ThemeTypeEnum Theme { get; set; }
    [Parameter] public EventCallback<string> OnRemainValueChanged { get; set; }
    [Parameter] public EventCallback<int> OnRemainSecondsChanged { get; set; }
    [Parameter] public EventCallback OnStart { get; set; }
    [Parameter] public EventCallback OnStop { get; set; }
    #endregion

    #region OnInitializedAsync
    protected override async Task OnInitializedAsync()
    {
        cssProgressColor = $"bg-{SkinHelper.GetThemeClassByThemeType(Theme)}";
        if (StartSeconds > 0)
        {
            // With StartSeconds of zero or less, TimeValue stays null and the bar shows no text
            // until the first tick.
            TimeValue = ConvertSecondsToTime(StartSeconds);
        }
        if (ShowDefaultTitle)
        {
            Title = DataDictionary.RemainTime;
        }
        if (AutoStart)
        {
            await Start(CountDownSeconds, StartSeconds);
        }
    }
    #endregion

    #region Public Method
    /// <summary>
    /// seconds must be positive because it divides the percentage. A startSeconds above it is
    /// clamped down, and a negative one starts with a full bar. For example, Start(120, 30) gives
    /// 30 remaining at 25 percent, while Start(60, 90) clamps to 60 at 100 percent.
    /// </summary>
    public async Task Start(int seconds, int startSeconds = -1)
    {
        await OnStart.InvokeAsync();
        #region Calculate Value
        if (startSeconds > seconds)
        {
            startSeconds = seconds;
        }
        if (startSeconds >= 0)
        {
            countDownTimerSeconds = seconds;
            countdownSeconds = startSeconds;
        }
        else
        {
            countDownTimerSeconds = seconds;
            countdownSeconds = seconds;
        }
        currentValuePercent = countdownSeconds * 100 / countDownTimerSeconds;
        #endregion

        // Unhooking and disposing the old timer keeps a repeated Start from leaving two timers
        // decrementing the same count.
        if (timer != null)
        {
            timer.Elapsed -= Timer_Elapsed;
            timer.Dispose();
        }
        timer = new System.Timers.Timer();
        timer.Interval = 999; // 1 Second
        timer.Elapsed += Timer_Elapsed;
        timer.Start();
        cssAnimated = "progress-bar-animated";
    }
    #endregion

    #region Private Method
    /// <summary>
    /// The count is decremented before the check. A tick from 1 therefore shows "00:00" at 0
    /// percent, and the next tick, which takes it to -1, stops the timer.
    /// </summary>
    private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        countdownSeconds--;
        if (countdownSeconds >= 0)
        {
            TimeValue = ConvertSecondsToTime(countdownSeconds);
            currentValuePercent = countdownSeconds * 100 / countDownTimerSeconds;

            await InvokeAsync(async () =>
            {
                await OnRemainValueChanged.InvokeAsync(TimeValue);
            });

            await InvokeAsync(async () =>
            {
                await OnRemainSecondsChanged.InvokeAsync(countdownSeconds);
            });
            await InvokeAsync(StateHasChanged);
        }
        else
        {
            timer.Enabled = false;
            await Stop();
        }
    }
    #endregion

    #region Public Method
    public async Task Stop()
    {
        timer.Stop();
        timer.Dispose();
        cssAnimated = "";
        await InvokeAsync(async () =>
        {
            await OnStop.InvokeAsync();
        });
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Below the threshold only minutes and seconds are shown, and hours are prefixed above 3600
    /// seconds. For example, 3700 gives "01:01:40" and 90 gives "01:30".
    /// </summary>
    private static string ConvertSecondsToTime(int seconds)
    {
        var t = TimeSpan.FromSeconds(seconds);
        var formatStr = @"mm\:ss";
        if (seconds > 3600)
        {
            formatStr = @"hh\:" + formatStr;
        }
        return t.ToString(formatStr);
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Disposal only releases the timer; no OnStop is raised.
    /// </summary>
    public void Dispose()
    {
        timer?.Dispose();
        GC.SuppressFinalize(this);
    }
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Title != null)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", TitleCssClass);
            __builder.AddContent(2, Title);
            __builder.CloseElement();
        }
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "progress");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", $"progress-bar progress-bar-striped {cssAnimated} {cssProgressColor}");
        __builder.AddAttribute(7, "role", "progressbar");
        __builder.AddAttribute(8, "aria-valuenow", currentValuePercent);
        __builder.AddAttribute(9, "aria-valuemin", "0");
        __builder.AddAttribute(10, "aria-valuemax", "100");
        __builder.AddAttribute(11, "style", $"width: {currentValuePercent}%;");
        __builder.AddContent(12, TimeValue);
        __builder.CloseElement();
        __builder.CloseElement();
    }
    #endregion
}
