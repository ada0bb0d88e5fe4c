/*
 * Renders an HTML select whose options come from ItemTemplate applied to each DataItems entry. It
 * can add a placeholder option, an input-group wrapper with prepend and append adornments, and a
 * striped loading overlay shown until a list arrives. A browser change event and a new
 * SelectedValue parameter both go through ChangeSelectedValue. That method converts the raw value
 * to Guid, int or string by TType's name, refreshes the required-field CSS and the placeholder's
 * selected flag, then raises SelectedValueChanged. OnInitialized fixes the placeholder value,
 * title, layout and button class that BuildRenderTree reads later.
 */
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.DropDown;

public class AvDropdown<TItem, TType> : ComponentBase
{
    [Parameter]
    public string Id { get; set; }
    [Parameter]
    public string Title { get; set; }
    [Parameter]
    public string CssClass { get; set; } = "form-select";
    [Parameter]
    public string LoadingBgCssClass { get; set; } = "";
    [Parameter]
    public string IconCssClass { get; set; }
    [Parameter]
    public RenderFragment PrependTemplate { get; set; }
    [Parameter]
    public bool ShowLoading { get; set; }
    [Parameter]
    public bool IsRequired { get; set; }
    [Parameter]
    public SizeEnum Size { get; set; }

    /// <summary>
    /// Backing field for DataItems. IList is an interface, so the setter's != is a reference
    /// comparison: assigning a new list runs the reset below, while adding items to the same list
    /// object does not.
    /// </summary>
    private IList<TItem> dataItems;

    [Parameter]
    public IList<TItem> DataItems
    {
        get { return dataItems; }
        set
        {
            if (dataItems != value)
            {
                dataItems = value;
                // A newly bound list starts with the placeholder option marked selected, until
                // ChangeSelectedValue recomputes the flag.
                firstItemSelected = true;

                if (IsRequired)
                    ValidateData();

                // DataBound is started without awaiting it, so the parent's handler may still be
                // running when the setter returns.
                DataBound.InvokeAsync();
                StateHasChanged();

            }
        }
    }
    [Parameter]
    public RenderFragment<TItem> ItemTemplate { get; set; }

    private TType selectedValue;
    private string valueOfSelected;

    [Parameter]
    public TType SelectedValue
    {
        get { return selectedValue; }
        set
        {
            // Values are compared by their ToString text, so when the parent passes back the value
            // it just received through SelectedValueChanged, nothing happens and no loop starts.
            // Example: a change from null to 0 compares null with "0" and runs the change path.
            if (selectedValue?.ToString() != value?.ToString())
            {
                selectedValue = value;
                // A value set by the parent goes through the same conversion, validation CSS and
                // placeholder flag as a browser change, and SelectedValueChanged is raised for it
                // too.
                ChangeSelectedValue(new ChangeEventArgs { Value = value });
            }

        }
    }

    [Parameter]
    public EventCallback<TType> SelectedValueChanged { get; set; }

    /// <summary>
    /// Raised each time a different list reference is assigned to DataItems.
    /// </summary>
    [Parameter]
    public EventCallback DataBound { get; set; }
    
    /// <summary>
    /// When set, this markup replaces the generated placeholder option, and FirstItemText and
    /// FirstItemValue are not rendered.
    /// </summary>
    [Parameter]
    public RenderFragment FirstItemTemplate { get; set; }

    /// <summary>
    /// user can change initial value here (first element option)
    /// </summary>
    [Parameter]
    public string FirstItemValue { get; set;

    }

    /// <summary>
    /// user can change initial value here (first element option)
    /// </summary>
    [Parameter]
    public string FirstItemText { get; set; }

    /// <summary>
    /// Default first selected item
    /// </summary>
    [Parameter]
    public bool ShowDefaultFirstItem { get; set; }

    /// <summary>
    /// Takes precedence over ButtonText and ButtonIconCssClass; only one append element is
    /// rendered.
    /// </summary>
    [Parameter]
    public RenderFragment AppendTemplate { get; set; }

    /// <summary>
    /// When ButtonText and ButtonIconCssClass are both set, the text button is rendered and the
    /// icon button is not.
    /// </summary>
    [Parameter]
    public string ButtonText { get; set; }
    [Parameter]
    public string ButtonIconCssClass { get; set; }

    [Parameter]
    public EventCallback ButtonClick { get; set; }

    [Parameter]
    public ThemeTypeEnum ButtonTheme { get; set; } = ThemeTypeEnum.Default;

    /// <summary>
    /// True when the required check finds the empty value for TType: Guid.Empty, 0, or an empty
    /// string.
    /// </summary>
    private bool validateDataError;
    /// <summary>
    /// Empty until a required check runs, then one of the two constants below, each with a leading
    /// space so it can be appended to the class list.
    /// </summary>
    string requiredCssClass = "";
    private const string cErrorClass = " data-has-error";
    private const string cSuccessClass = " data-has-success";
    private string title = "";

    private bool firstItemSelected;
    /// <summary>
    /// Set once in OnInitialized; later changes to the adornment parameters do not switch between
    /// the wrapped and plain layouts.
    /// </summary>
    private bool createInputgroup;
    private string btnCssClass = "";

    /// <summary>
    /// Runs once before the first render, so values derived here from parameters are not refreshed
    /// when the parent changes them later.
    /// </summary>
    protected override void OnInitialized()
    {
        // ShowDefaultFirstItem overwrites any FirstItemText the parent passed with the shared
        // Choose text.
        if (ShowDefaultFirstItem)
        {
            this.FirstItemText = DataDictionary.Choose;
        }

        // The placeholder value is filled in so that choosing the placeholder yields TType's empty
        // value. Example: TType int with FirstItemText set and no value gives FirstItemValue "0".
        // ChangeSelectedValue turns that into 0 and, if IsRequired, flags it as an error.
        if ((this.ShowDefaultFirstItem || (!string.IsNullOrEmpty(this.FirstItemText) && string.IsNullOrEmpty(this.FirstItemValue))))
        {
            // Matching by Type.Name means a nullable Guid or int has the name Nullable`1 and takes
            // the default branch.
            switch (typeof(TType).Name)
            {
                case "Guid":
                    this.FirstItemValue = Guid.Empty.ToString();
                    break;
                case "Int32":
                    this.FirstItemValue = "0";
                    break;
                default:
                    this.FirstItemValue = "";
                    break;
            }
        }

        this.title = !string.IsNullOrWhiteSpace(this.Title) ? this.Title : this.Id;
        this.createInputgroup = this.PrependTemplate != null || !string.IsNullOrEmpty(this.IconCssClass) || this.AppendTemplate != null || !string.IsNullOrEmpty(this.ButtonText) || !string.IsNullOrEmpty(this.ButtonIconCssClass);

        if (!string.IsNullOrEmpty(this.ButtonText) || !string.IsNullOrEmpty(this.ButtonIconCssClass))
            this.btnCssClass = "btn btn-" + ButtonTheme.GetThemeClassByThemeType();
    }

    /// <summary>
    /// Re-runs the required check after every parameter update, so the error or success class
    /// reflects the current SelectedValue.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (IsRequired)
            ValidateData();
    }

    /// <summary>
    /// Change private SelectedValue Parameter and raise SelectedValueChanged event callback with selected value
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    protected async Task ChangeSelectedValue(ChangeEventArgs e)
    {
        // Conversion errors, such as a non-Guid string for a Guid TType or non-numeric text for
        // int, are caught below. The assignment to selectedValue and the SelectedValueChanged call
        // are then skipped.
        try
        {
            object returnValue;
            // e.Value holds the chosen option's value attribute. Example: TType int and option
            // value "12" gives 12 and no error. Value "0" gives 0, and when the field is required
            // the class becomes the error class.
            switch (typeof(TType).Name)
            {
                case "Guid":
                    returnValue = Guid.Parse(e.Value.ToString());
                    if (IsRequired)
                        validateDataError = ((Guid)returnValue) == Guid.Empty ? true : false;
                    break;
                case "Int32":
                    returnValue = Convert.ToInt32(e.Value);
                    if (IsRequired)
                        validateDataError = ((int)returnValue) == 0 ? true : false;
                    break;
                default:
                    returnValue = Convert.ToString(e.Value);
                    if (IsRequired)
                        validateDataError = (string.IsNullOrEmpty((string)returnValue) ? true : false);
                    break;
            }

            if (IsRequired)
            {
                this.requiredCssClass = validateDataError ? cErrorClass : cSuccessClass;
            }

            // Unboxes the converted object; for the default branch this works only when TType is
            // string or object.
            this.selectedValue = (TType)returnValue;

            // Lower-casing makes the placeholder comparison case-insensitive, which matters for
            // Guid text.
            this.valueOfSelected = this.selectedValue?.ToString().ToLower();

            // Example: TType Guid, chosen value Guid.Empty and FirstItemValue set to Guid.Empty's
            // text in OnInitialized give true, so the placeholder keeps its selected attribute.
            firstItemSelected = this.valueOfSelected == this.FirstItemValue?.ToString().ToLower();

            await SelectedValueChanged.InvokeAsync((TType)returnValue);
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so the component keeps its previous
            // selection state.
            Console.WriteLine($"AvDropDown: Unknown Error On ChangeSelectedValue! : " + ex.Message);
        }
    }

    /// <summary>
    /// Validate data fiedl is selected or not,
    /// If no validation has error then add red css class in Combobox Control
    /// </summary>
    private void ValidateData()
    {
        // Reads SelectedValue rather than a change event, so it checks whatever value the parent
        // last bound. Example: an unbound Guid TType stays at its default, Guid.Empty, so the
        // error class is applied on the first parameter set.
        try
        {
            if (IsRequired)
            {
                object returnValue;
                switch (typeof(TType).Name)
                {
                    case "Guid":
                        returnValue = Guid.Parse(this.SelectedValue.ToString());
                        validateDataError = ((Guid)returnValue) == Guid.Empty ? true : false;
                        break;
                    case "Int32":
                        returnValue = Convert.ToInt32(this.SelectedValue);
                        validateDataError = ((int)returnValue) == 0 ? true : false;
                        break;
                    default:
                        // Convert.ToString on a null value returns an empty string, so a null
                        // string selection also counts as an error.
                        returnValue = Convert.ToString(this.SelectedValue);
                        validateDataError = (string.IsNullOrEmpty((string)returnValue) ? true : false);
                        break;
                }

                this.requiredCssClass = validateDataError ? cErrorClass : cSuccessClass;
            }
            else
            {
                this.validateDataError = false;
                this.requiredCssClass = "";
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"AvDropDown: Unknown Error On ValidateData! : " + ex.Message);
        }
    }

    /// <summary>
    /// Example: CssClass "form-select", a Size other than None and a failed check give
    /// "form-select", the size class, then "data-has-error". TrimEnd drops trailing whitespace, for
    /// instance from a CssClass ending in a space.
    /// </summary>
    private string GetSelectCss()
    {
        return (this.CssClass + (this.Size != SizeEnum.None ? " " + this.Size.GetSizeClassBySizeType() : "") + this.requiredCssClass).TrimEnd();
    }

    /// <summary>
    /// The wrapped and plain branches use separate sequence numbers, so switching layout makes the
    /// renderer replace the select instead of patching it. The outer pos-relative div is the
    /// positioning box for the absolutely placed loading overlay.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-relative");

        if (this.createInputgroup)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "input-group");

            // Prepend part of input group
            if (this.PrependTemplate != null)
            {
                // A prepend template wins over IconCssClass.
                builder.OpenElement(4, "span");
                builder.AddAttribute(5, "class", "input-group-text");
                builder.AddContent(6, this.PrependTemplate);
                builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(this.IconCssClass))
            {
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "input-group-text");
                builder.OpenElement(9, "i");
                builder.AddAttribute(10, "class", this.IconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(11, "select");
            builder.AddAttribute(12, "id", this.Id);
            builder.AddAttribute(13, "title", this.title);
            builder.AddAttribute(14, "class", GetSelectCss());
            // The select gets no value attribute. The visible choice comes from the browser's own
            // state and from the selected attributes in the option markup.
            builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeSelectedValue));

            if (this.FirstItemTemplate != null)
            {
                builder.AddContent(16, this.FirstItemTemplate);
            }
            else if (!string.IsNullOrWhiteSpace(this.FirstItemText))
            {
                builder.OpenElement(17, "option");
                builder.AddAttribute(18, "value", this.FirstItemValue);
                builder.AddAttribute(19, "selected", firstItemSelected);
                builder.AddContent(20, this.FirstItemText);
                builder.CloseElement();
            }

            if (this.DataItems != null)
            {
                // ItemTemplate must be set whenever DataItems is non-null, since it is invoked for
                // each item.
                foreach (var item in this.DataItems)
                    builder.AddContent(21, this.ItemTemplate(item));
            }

            builder.CloseElement();

            // Append part of input group
            if (this.AppendTemplate != null)
            {
                builder.AddContent(22, this.AppendTemplate);
            }
            else if (!string.IsNullOrEmpty(this.ButtonText))
            {
                builder.OpenElement(23, "button");
                builder.AddAttribute(24, "class", this.btnCssClass);
                builder.AddAttribute(25, "type", "button");
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ButtonClick));
                builder.AddContent(27, this.ButtonText);
                builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(this.ButtonIconCssClass))
            {
                builder.OpenElement(28, "button");
                builder.AddAttribute(29, "class", this.btnCssClass);
                builder.AddAttribute(30, "type", "button");
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ButtonClick));
                builder.OpenElement(32, "i");
                builder.AddAttribute(33, "class", this.ButtonIconCssClass);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(34, "select");
            builder.AddAttribute(35, "id", this.Id);
            builder.AddAttribute(36, "title", this.title);
            builder.AddAttribute(37, "class", GetSelectCss());
            builder.AddAttribute(38, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeSelectedValue));

            if (this.FirstItemTemplate != null)
            {
                builder.AddContent(39, this.FirstItemTemplate);
            }
            else if (!string.IsNullOrWhiteSpace(this.FirstItemText))
            {
                builder.OpenElement(40, "option");
                builder.AddAttribute(41, "value", this.FirstItemValue);
                builder.AddAttribute(42, "selected", firstItemSelected);
                builder.AddContent(43, this.FirstItemText);
                builder.CloseElement();
            }

            if (this.DataItems != null)
            {
                foreach (var item in this.DataItems)
                    builder.AddContent(44, this.ItemTemplate(item));
            }

            builder.CloseElement();
        }

        // Loading bar while data items are not received
        if (this.DataItems == null && this.ShowLoading)
        {
            // The overlay shows only before any list is assigned; an empty list counts as loaded
            // and hides it.
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "pos-absolute pos-fill o-50");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "progress h-100");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "progress-bar progress-bar-striped progress-bar-animated w-100 " + this.LoadingBgCssClass);
            builder.AddAttribute(51, "aria-valuemin", "0");
            builder.AddAttribute(52, "aria-valuemax", "100");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
