/*
 * Shows the time left until EndDate as days, hours, minutes and seconds, refreshed by a
 * System.Timers.Timer about once a second. The timer is created only when EndDate is still ahead
 * at initialisation. Each tick recomputes the parts and re-renders through InvokeAsync, and once
 * EndDate passes the timer stops.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Timers;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvRemainingTime : ComponentBase, IDisposable
{
    #region Parameter
    [Parameter] public DateTime EndDate { get; set; }
    [Parameter] public string CssClass { get; set; }
    #endregion

    #region Private Variable
    private System.Timers.Timer timer;
    private int totalDays;
    private int totalHour;
    private int totalMinutes;
    private int totalSeconds;
    private string timeTitle = "";
    #endregion

    #region OnInitializedAsync
    protected override async Task OnInitializedAsync()
    {
        // EndDate is compared with DateTime.Now, so it is read as local time. Until the first
        // tick, all parts render as 0 and the title is empty.
        if(EndDate > DateTime.Now)
        {
            timer = new System.Timers.Timer();
            timer.Interval = 999; // 1 Second
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }
    }
    #endregion

    #region Timer Elapsed
    private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        if (EndDate > DateTime.Now)
        {
            CalculateTime();
        }
        else
        {
            // After the end, the fields keep their last computed values.
            timer.Stop();
        }
        await InvokeAsync(StateHasChanged);
    }
    #endregion

    #region Calculate Time
    /// <summary>
    /// Each part is read from the span and then subtracted from it. For example, 1 day 2 h 3 min
    /// 4.5 s left gives 1, 2, 3 and 4, with title "01:02:03:04".
    /// </summary>
    private void CalculateTime()
    {
        var endSpan = EndDate.Subtract(DateTime.Now);
        timeTitle = endSpan.ToString(@"dd\:hh\:mm\:ss");
        totalDays = endSpan.Days;
        endSpan -= TimeSpan.FromDays(totalDays);
        totalHour = endSpan.Hours;
        endSpan -= TimeSpan.FromHours(totalHour);
        totalMinutes = endSpan.Minutes;
        endSpan -= TimeSpan.FromMinutes(totalMinutes);
        totalSeconds = endSpan.Seconds;
    }
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "title", timeTitle);
        __builder.AddMarkupContent(3, "<i class=\"bi-clock-history me-2\"></i>\r\n    ");
        __builder.OpenElement(4, "span");
        __builder.AddAttribute(5, "class", "mx-1");
        __builder.AddContent(6, totalDays);
        __builder.CloseElement();
        __builder.AddContent(7, ":");
        __builder.OpenElement(8, "span");
        __builder.AddAttribute(9, "class", "mx-1");
        __builder.AddContent(10, totalHour);
        __builder.CloseElement();
        __builder.AddContent(11, ":");
        __builder.OpenElement(12, "span");
        __builder.AddAttribute(13, "class", "mx-1");
        __builder.AddContent(14, totalMinutes);
        __builder.CloseElement();
        __builder.AddContent(15, ":");
        __builder.OpenElement(16, "span");
        __builder.AddAttribute(17, "class", "mx-1");
        __builder.AddContent(18, totalSeconds);
        __builder.CloseElement();
        __builder.CloseElement();
    }

    public void Dispose()
    {
        timer?.Dispose();
        GC.SuppressFinalize(this);
    }
    #endregion
}
