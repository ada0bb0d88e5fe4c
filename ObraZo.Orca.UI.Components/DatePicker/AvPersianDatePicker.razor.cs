/*
 * Edits a Jalali date string through a text box and a popup month table. Typed text passes through
 * TryParse and Format before SetSelectedDate stores it and raises SelectedDateChanged; SelectDay
 * does the same for a clicked day. viewYear and viewMonth hold the month the table shows, and
 * SetViewMonth must run after each change to them.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.DatePicker
{
    /// <summary>
    /// Jalali (Persian calendar) date input. SelectedDate holds the date as "yyyy/MM/dd"; it can be
    /// typed or picked from the month table.
    /// </summary>
    public partial class AvPersianDatePicker : ComponentBase
    {
        /// <summary>
        /// With IsRequired set, the box gets cErrorClass while the date is empty and cSuccessClass
        /// once a date is held.
        /// </summary>
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";

        private static readonly PersianCalendar calendar = new();

        private static readonly string[] MonthNames =
        {
            "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
            "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند"
        };

        // The Persian week starts on Saturday.
        private static readonly string[] DayNames = { "ش", "ی", "د", "س", "چ", "پ", "ج" };

        [Parameter]
        public string SelectedDate { get; set; }

        [Parameter]
        public EventCallback<string> SelectedDateChanged { get; set; }

        [Parameter]
        public bool IsRequired { get; set; }

        private string stateCssClass = "";
        private bool isInvalidText;
        private bool isPopupOpen;
        private int viewYear;
        private int viewMonth;
        private int daysInViewMonth;
        private int firstDayOffset;

        protected override void OnParametersSet()
        {
            // Every parameter pass, including a plain parent re-render, clears the invalid-text
            // mark.
            isInvalidText = false;
            SetStateCssClass();
        }

        private void SetStateCssClass()
        {
            if (isInvalidText)
                stateCssClass = "is-invalid";
            else if (IsRequired)
                stateCssClass = string.IsNullOrWhiteSpace(SelectedDate) ? cErrorClass : cSuccessClass;
            else
                stateCssClass = "";
        }

        /// <summary>
        /// Accepts "y/M/d" and stores it padded; text that is no valid Jalali date is marked and
        /// not passed on.
        /// </summary>
        private async Task HandleTextChanged(ChangeEventArgs e)
        {
            // Surrounding spaces are dropped, and blank text clears the date and raises null.
            var text = e.Value?.ToString()?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                isInvalidText = false;
                await SetSelectedDate(null);
                return;
            }

            if (TryParse(text, out int year, out int month, out int day))
            {
                isInvalidText = false;
                await SetSelectedDate(Format(year, month, day));
            }
            else
            {
                // Invalid text is neither stored nor raised, so SelectedDate keeps its last valid
                // value and only the state class changes.
                isInvalidText = true;
                SetStateCssClass();
            }
        }

        private async Task SetSelectedDate(string value)
        {
            // SelectedDate is set before the callback, so the new value shows even if the parent
            // does not bind it back.
            SelectedDate = value;
            SetStateCssClass();
            await SelectedDateChanged.InvokeAsync(value);
        }

        private void TogglePopup()
        {
            // Closing only flips the flag, while each opening reads SelectedDate again, so the
            // table follows the current value.
            isPopupOpen = !isPopupOpen;
            if (!isPopupOpen)
                return;

            // The table opens on the selected month, or on the current month when nothing valid is
            // selected.
            if (!TryParse(SelectedDate, out viewYear, out viewMonth, out _))
            {
                var today = DateTime.Today;
                viewYear = calendar.GetYear(today);
                viewMonth = calendar.GetMonth(today);
            }
            SetViewMonth();
        }

        private void MoveMonth(int step)
        {
            // For example, MoveMonth(1) from month 12 of 1402 gives month 1 of 1403, and
            // MoveMonth(-1) from month 1 gives month 12 of the year before.
            viewMonth += step;
            if (viewMonth < 1)
            {
                viewMonth = 12;
                viewYear--;
            }
            else if (viewMonth > 12)
            {
                viewMonth = 1;
                viewYear++;
            }
            SetViewMonth();
        }

        private void SetViewMonth()
        {
            daysInViewMonth = calendar.GetDaysInMonth(viewYear, viewMonth);
            var firstDay = calendar.ToDateTime(viewYear, viewMonth, 1, 0, 0, 0, 0);
            // DayOfWeek counts from Sunday as 0, and adding 1 modulo 7 counts from Saturday
            // instead: a month starting on Saturday (6) gives 0 and one starting on Sunday gives
            // 1.
            firstDayOffset = ((int)firstDay.DayOfWeek + 1) % 7;
        }

        private async Task SelectDay(int day)
        {
            isPopupOpen = false;
            isInvalidText = false;
            await SetSelectedDate(Format(viewYear, viewMonth, day));
        }

        private string DayCssClass(int day)
        {
            // This matches only when SelectedDate is in Format's padded form, e.g. "1402/01/05"
            // but not "1402/1/5".
            if (Format(viewYear, viewMonth, day) == SelectedDate)
                return "btn-primary";

            var today = DateTime.Today;
            if (calendar.GetYear(today) == viewYear && calendar.GetMonth(today) == viewMonth && calendar.GetDayOfMonth(today) == day)
                return "btn-outline-primary";

            return "btn-light";
        }

        /// <summary>
        /// Pads to four, two and two digits, e.g. (1402, 1, 5) gives "1402/01/05".
        /// </summary>
        private static string Format(int year, int month, int day) => $"{year:0000}/{month:00}/{day:00}";

        private static bool TryParse(string text, out int year, out int month, out int day)
        {
            year = month = day = 0;
            var parts = text?.Split('/');
            // NumberStyles.None rejects signs and spaces inside a part, so "1402/ 1/5" fails,
            // while digit runs of any length pass, e.g. "1402/1/5".
            if (parts == null || parts.Length != 3
                || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out year)
                || !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out month)
                || !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out day))
                return false;

            // PersianCalendar supports years 1 to 9378, and the last of them only in part.
            return year >= 1 && year < 9378 && month >= 1 && month <= 12
                && day >= 1 && day <= calendar.GetDaysInMonth(year, month);
        }
    }
}
