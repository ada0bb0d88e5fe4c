/*
 * Wraps a long-valued AvInputNumber with a currency dropdown placed inside it, and can show the
 * amount spelled out in words followed by the currency's display name. Value and Text changes from
 * the inner input are stored locally, then passed to the parent through their Changed callbacks.
 * The words are rebuilt from Text on each text change, and on a currency change when Text is not
 * empty. They are sent through WordNumberChanged and rendered below the input only when
 * IsShowWordNumber is true.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Input;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Input;

public class AvInputPrice : ComponentBase
{
    #region Parameters

    [Parameter]
    public string AppendIconCssClass { get; set; }

    [Parameter]
    public long Value { get; set; }

    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public bool IsRequired { get; set; } = false;

    [Parameter]
    public string WordNumber { get; set; }

    [Parameter]
    public string PlaceHolder { get; set; }

    /// <summary>
    /// Forwarded as the inner input's maximum length; as a byte it cannot exceed 255.
    /// </summary>
    [Parameter]
    public byte MaxLength { get; set; } = 12;

    [Parameter]
    public CurrencyEnum CurrencyUnit { get; set; }

    [Parameter]
    public bool IsShowWordNumber { get; set; } = false;

    [Parameter]
    public string WordNumberCssClass { get; set; } = "txt-sm text-muted";

    [Parameter]
    public EventCallback<long> ValueChanged { get; set; }

    [Parameter]
    public EventCallback<string> TextChanged { get; set; }
    [Parameter]
    public EventCallback<string> WordNumberChanged { get; set; }

    [Parameter]
    public EventCallback<CurrencyEnum> CurrencyUnitChanged { get; set; }

    #endregion Parameters

    #region Methods
    protected async Task HandleValueChanged(long e)
    {

        // Assigning locally lets the next render show the new value even if the parent does not
        // bind Value.
        Value = e;
        await ValueChanged.InvokeAsync(e);
    }

    protected async Task HandleTextChanged(string e)
    {

        Text = e;
        await TextChanged.InvokeAsync(e);

        // Words are recomputed only when they are shown; unlike a currency change, this path runs
        // even when Text is empty.
        if (IsShowWordNumber)
        {
            await ShowWord();
        }
    }

    protected async Task SelectedCurrencyChanged(CurrencyEnum selectedCurrency)
    {
        CurrencyUnit = selectedCurrency;
        await CurrencyUnitChanged.InvokeAsync(CurrencyUnit);

        if (IsShowWordNumber && !string.IsNullOrEmpty(Text))
        {
            await ShowWord();
        }
    }

    private async Task ShowWord()
    {
        // The result is the words for Text, a space, then the currency's display name, so changing
        // either input rebuilds the whole string.
        WordNumber = NumberUtility.ConvertNumberToWords(Text);
        WordNumber = WordNumber + " " + EnumUtility.GetDisplayName<CurrencyEnum>(CurrencyUnit);

        // WordNumber is also set on this component, so the div below shows it even when the parent
        // does not bind it.
        await WordNumberChanged.InvokeAsync(WordNumber);
    }

    #endregion Methods

    #region Ui
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<AvInputNumber<global::System.Int64>>(0);
        __builder.AddAttribute(1, "PlaceHolder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(PlaceHolder));
        __builder.AddAttribute(2, "MaxLength", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Byte>(MaxLength));
        __builder.AddAttribute(3, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsRequired));
        __builder.AddAttribute(4, "AppendIconCssClass", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(AppendIconCssClass));
        // The inner input's own word display is turned off because this component renders the
        // words itself.
        __builder.AddAttribute(5, "IsShowWordNumber", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
        __builder.AddAttribute(6, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int64>(Value));
        __builder.AddAttribute(7, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Int64>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int64>(this, HandleValueChanged)));
        __builder.AddAttribute(8, "TextChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, HandleTextChanged)));
        // The currency dropdown is passed as the inner input's InsideTemplate, with its selection
        // bound to CurrencyUnit and changes routed to SelectedCurrencyChanged.
        __builder.AddAttribute(9, "InsideTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::ObraZo.Orca.UI.Components.DropDown.AvEnumDropdown<ObraZo.Orca.Helpers.Enum.General.CurrencyEnum, byte>>(10);
            __builder2.AddAttribute(11, "SelectedValue", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ObraZo.Orca.Helpers.Enum.General.CurrencyEnum>(CurrencyUnit));
            __builder2.AddAttribute(12, "SelectedValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ObraZo.Orca.Helpers.Enum.General.CurrencyEnum>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ObraZo.Orca.Helpers.Enum.General.CurrencyEnum>(this, SelectedCurrencyChanged)));
            __builder2.AddAttribute(13, "CssClass", "form-control mdn-1");
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();

        if (IsShowWordNumber)
        {
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", WordNumberCssClass);
            __builder.AddContent(16, WordNumber);
            __builder.CloseElement();
        }
    }
    #endregion Ui
}
