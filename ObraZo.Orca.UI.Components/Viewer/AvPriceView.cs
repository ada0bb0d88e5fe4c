/*
 * Shows a price. While a discount window covers the current date, it shows the original price
 * struck through, with an optional percent badge, above the discounted price. All formatting and
 * the discount decision happen once in OnInitialized, so later parameter changes do not update
 * what is displayed. With ShowNumberByCulture the numbers pass through
 * NumberUtility.ConvertNumberByCulture with the current culture; otherwise they are shown as
 * given.
 */
using ObraZo.Orca.Assistant;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Globalization;

namespace ObraZo.Orca.UI.Components.Viewer;

public class AvPriceView : ComponentBase
{
    #region Private Var
    private string price = "";
    private string discountPrice = "";
    private string discountPercent = "";
    private bool priceDiscounted;
    #endregion

    #region Parameter
    [Parameter] public string CssClass { get; set; } = "h-4x left";
    [Parameter] public string OldPriceCssClass { get; set; } = "h5 text-muted";
    [Parameter] public string DiscountPercentCssClass { get; set; } = "badge text-bg-danger";
    [Parameter] public string NewPriceCssClass { get; set; } = "h3 bold";
    [Parameter] public string CurrencyTitleCssClass { get; set; } = "txt-sm";
    [Parameter] public bool ShowNumberByCulture { get; set; } = true;

    [Parameter] public string Price { get; set; }
    [Parameter] public string DiscountPrice { get; set; }
    [Parameter] public byte DiscountPercent { get; set; }
    [Parameter] public string CurrencyTitle { get; set; }
    [Parameter] public string DiscountStartDate { get; set; }
    [Parameter] public string DiscountEndDate { get; set; }
    [Parameter] public string CurrentDate { get; set; }
    #endregion

    #region OnInitialized
    protected override void OnInitialized()
    {
        var culture = CultureInfo.CurrentCulture;
        // Both dates must be non-empty for a discount; otherwise priceDiscounted stays false and
        // only the plain price is rendered.
        if (!string.IsNullOrEmpty(DiscountStartDate) && !string.IsNullOrEmpty(DiscountEndDate))
        {
            // Dates are compared as strings, inclusive at both ends, so they must share a format
            // whose text order matches date order, such as zero-padded year-first values. A null
            // CurrentDate sorts before any date and so disables the discount.
            priceDiscounted = string.Compare(DiscountStartDate, CurrentDate) <= 0 && !(string.Compare(CurrentDate, DiscountEndDate) > 0);
            if (ShowNumberByCulture)
            {
                discountPercent = NumberUtility.ConvertNumberByCulture(DiscountPercent, culture);
                discountPrice = NumberUtility.ConvertNumberByCulture(DiscountPrice, culture);
            }
            else
            {
                discountPercent = DiscountPercent.ToString(CultureInfo.InvariantCulture);
                discountPrice = DiscountPrice;
            }
        }
        if (ShowNumberByCulture)
        {
            price = NumberUtility.ConvertNumberByCulture(Price, culture);
        }
        else
        {
            price = Price;
        }
    }
    #endregion

    #region Build View
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", CssClass);
        // The two branches use distinct sequence numbers, which lets the diff tell the discounted
        // layout from the plain one.
        if (priceDiscounted)
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", OldPriceCssClass + " mb-0 h-2x");
            __builder.OpenElement(4, "del");
            __builder.AddAttribute(5, "class", "discount");
            __builder.AddContent(6, price);
            __builder.CloseElement();
            // A zero percent hides the badge even while the discounted price is shown.
            if (DiscountPercent > 0)
            {
                __builder.OpenElement(7, "span");
                __builder.AddAttribute(8, "class", DiscountPercentCssClass + " ms-1");
                // The percent sign is written before the number, for example "%" followed by "15".
                __builder.AddContent(9, "%");
                __builder.AddContent(10, discountPercent);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\r\n        ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", NewPriceCssClass + " mb-0 h-2x");
            __builder.AddContent(14, discountPrice);
            __builder.AddMarkupContent(15, "\r\n            ");
            __builder.OpenElement(16, "span");
            __builder.AddAttribute(17, "class", CurrencyTitleCssClass);
            __builder.AddContent(18, CurrencyTitle);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            // Without a discount, the single price uses NewPriceCssClass with the taller h-4x
            // class.
            __builder.OpenElement(19, "div");
            __builder.AddAttribute(20, "class", NewPriceCssClass + " mb-0 h-4x");
            __builder.AddContent(21, price);
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "span");
            __builder.AddAttribute(24, "class", CurrencyTitleCssClass);
            __builder.AddContent(25, CurrencyTitle);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
    #endregion
}
