/*
 * Blazor select component that lists the values of enum TEnum, keyed by their numeric value of
 * type TType; only Byte is special-cased by name, and every other TType goes through Int32.
 * OnInitializedAsync fills DataItems (numeric string key to display name), can drop RemoveValue,
 * sorts the entries, raises DataBound with the first entry and sets the required-state class.
 * BuildRenderTree draws the select, an optional input-group wrapper, a placeholder option and one
 * option per entry; an option is marked selected when its key equals valueOfSelected. User changes
 * and new SelectedValue parameters both go through ChangeSelectedValue, which updates
 * valueOfSelected, the validation class and SelectedValueChanged.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common;
using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObraZo.Orca.UI.Common.EnumDefintion;

namespace ObraZo.Orca.UI.Components.DropDown
{
    public class AvEnumDropdown<TEnum, TType> : ComponentBase where TType : struct
    #region Statements

    #region Parameter
    {
        //
        // Summary:
        //     ID
        [Parameter]
        public string Id { get; set; }

        //
        // Summary:
        //     Title
        [Parameter]
        public string Title { get; set; }

        //
        // Summary:
        //     to add class to drop down
        [Parameter]
        public string CssClass { get; set; } = "form-select";

        //
        // Summary:
        //     Put Templame Before Drop down (Add Inputgroup и InputGroupText)
        [Parameter]
        public RenderFragment PrependTemplate { get; set; }

        /// <summary>
        /// Backing store for SelectedValue; it starts as default(TEnum).
        /// </summary>
        private TEnum selectedValue { get; set; }
        //
        // Summary:
        //     Value on select
        [Parameter]
        public TEnum SelectedValue
        {
            set
            {
                // Values are compared by their text, so a parameter equal to the current value
                // does nothing. The initial value default(TEnum) also matches a first assignment
                // of the enum's zero value, which leaves valueOfSelected null, so no option
                // renders as selected.
                if (selectedValue.ToString() != value.ToString())
                {
                    selectedValue = value;
                    // The enum value itself is passed as the event value; ChangeSelectedValue
                    // converts it to its number just as it converts an option's string.
                    ChangeSelectedValue(new ChangeEventArgs() { Value = value });
                }
            }
            get
            {
                return selectedValue;
            }
        }

        //
        // Summary:
        //     Action on change value

        [Parameter]
        public EventCallback<TEnum> SelectedValueChanged { get; set; }

        //
        // Summary:
        //     Action on load value

        [Parameter]
        public EventCallback<TEnum> DataBound { get; set; }

        //
        // Summary:
        //     Template For first item
        [Parameter]
        public RenderFragment FirstItemTemplate { get; set; }

        //
        // Summary:
        //     Text For first item
        [Parameter]
        public string FirstItemText { get; set; }

        //
        // Summary:
        //     First item value
        [Parameter]
        public string FirstItemValue { get; set; } = "0";

        //
        // Summary:
        //     If FirstItemTemplate,FirstItemText not null is active
        [Parameter]
        public bool ShowDefaultFirstItem { get; set; } = true;


        //
        // Summary:
        //     Remove a value from drop down
        [Parameter]
        public TType? RemoveValue { get; set; }

        //
        // Summary:
        //     Selected item is required
        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public SortBy SortField { get; set; }
        [Parameter]
        public SortType SortDirection { get; set; }
        #endregion Parameter
        #region Fields
        /// <summary>
        /// Appended to CssClass when IsRequired is set and the value is 0.
        /// </summary>
        private const string cErrorClass = "data-has-error";
        private const string cSuccessClass = "data-has-success";
        private string requiredCssClass = "";
        private bool validateDataError = false;
        private string title = "";
        /// <summary>
        /// Numeric string of the current value, such as "3"; it is compared against option keys and
        /// FirstItemValue to choose the selected option.
        /// </summary>
        private string valueOfSelected;
        private bool createInputgroup = false;
        /// <summary>
        /// Option list as numeric-string key to display text, filled in OnInitializedAsync and
        /// enumerated in that order by BuildRenderTree.
        /// </summary>
        private Dictionary<string, string> DataItems { get; set; }

        #endregion Fields
        #region OnInitializAsync
        //
        // Summary:
        //     To initialize parameters and fill drop down

        //
        // Returns:
        //     Task
        protected override async Task OnInitializedAsync()
        {
            // Position in enumValues, kept in step with the foreach so the same element can be
            // read both as TEnum and as TType.
            var index = 0;
            bool IsEnumExist = false;
            var enumType = GetEnumType();
            object SelectedValueFullName = null;
            // When neither placeholder form is given, the localized Choose text is used; setting
            // ShowDefaultFirstItem to false removes the placeholder.
            if (FirstItemTemplate == null && FirstItemText == null && this.ShowDefaultFirstItem == true)
                this.FirstItemText = DataDictionary.Choose;
            this.DataItems = new Dictionary<string, string>();
            // Nullable enums are unwrapped first, so the values come from the underlying enum
            // type.
            Array enumValues = enumType.GetEnumValues();

            try
            {
                // Puts values in ascending enum order; this order stays when SortDirection is
                // neither Ascending nor Descending.
                Array.Sort(enumValues);
                foreach (TEnum enumInside in enumValues)
                {
                    // Unboxing the enum to TType only succeeds when TType is the enum's underlying
                    // type; ToString then gives keys such as "2".
                    TType intval = (TType)enumValues.GetValue(index);
                    if (this.RemoveValue.HasValue)
                    {
                        if ((!intval.Equals(RemoveValue)))
                        {
                            // Dictionary.Add throws on a duplicate key. The catch below then logs
                            // the error and keeps whatever was added before it.
                            this.DataItems.Add(intval.ToString(), EnumUtility.GetDisplayName<TEnum>(enumInside));
                        }
                    }
                    else
                    {
                        this.DataItems.Add(intval.ToString(), EnumUtility.GetDisplayName<TEnum>(enumInside));
                    }
                    index += 1;
                    // Marks that at least one value was read; sorting and DataBound run only when
                    // this is true.
                    IsEnumExist = true;
                }
            }
            catch (Exception ex)
            {
                // The failure is only written to the console; initialization continues with a
                // partial or empty list.
                Console.WriteLine("AvEnumDropdown: Unknown Error On OnInitializedAsync! : " + ex.Message);
            }
            if (IsEnumExist)
            {
                if (SortDirection == SortType.Ascending)
                {
                    if (SortField == SortBy.Key)
                    {

                        // Keys are strings, so they sort as text: keys "1", "2" and "10" come out
                        // as "1", "10", "2".
                        DataItems = DataItems.OrderBy(o => o.Key).ToDictionary(x => x.Key, x => x.Value);

                    }
                    else
                    {
                        // Sorting on Value orders the options by display name.
                        DataItems = DataItems.OrderBy(o => o.Value).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                else if (SortDirection == SortType.Descending)
                {
                    if (SortField == SortBy.Key)
                    {

                        DataItems = DataItems.OrderByDescending(o => o.Key).ToDictionary(x => x.Key, x => x.Value);

                    }
                    else
                    {
                        DataItems = DataItems.OrderByDescending(o => o.Value).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                // The entry now first in sort order is turned back into a number and cast to TEnum
                // for DataBound. This does not change selectedValue or valueOfSelected.
                if (DataItems?.Count > 0)
                {
                    string FirstKey;
                    var dataRow = DataItems.FirstOrDefault();
                    FirstKey = dataRow.Key;
                    // The check uses the type name, so only byte differs from int here; the boxed
                    // type must match the enum's underlying type for the later cast to TEnum.
                    if ((typeof(TType).Name == "Byte"))
                    {
                        SelectedValueFullName = Convert.ToByte(FirstKey);
                    }
                    else
                    {
                        SelectedValueFullName = Convert.ToInt32(FirstKey);
                    }

                }
                // Generate Events
                await this.DataBound.InvokeAsync((TEnum)SelectedValueFullName);
            }

            // The tooltip falls back to Id when Title is empty or whitespace.
            this.title = !(string.IsNullOrWhiteSpace(this.Title)) ? this.Title : this.Id;
            // Decided once here, so a PrependTemplate supplied only after the first initialization
            // does not add the wrapper.
            createInputgroup = PrependTemplate != null ? true : false;
            // Runs after the list is built, using whatever SelectedValue holds at this point.
            ValidateData();

        }
        #endregion OnInitializAsync
        #region ChangeSelectedValue
        //
        // Summary:
        //     Change Value on drop down

        //
        // Parameters:
        //   e:
        protected async Task ChangeSelectedValue(ChangeEventArgs e)
        {
            object intval;
            // e.Value is either an option's string, such as "3", from the onchange handler, or a
            // TEnum passed by the SelectedValue setter. Both convert to the same number.
            if (typeof(TType).Name == "Byte")
            {
                intval = Convert.ToByte(e.Value);

                if (this.IsRequired)
                {
                    // Zero counts as no choice, matching the default FirstItemValue of "0" on the
                    // placeholder.
                    this.validateDataError = (byte)intval == 0;
                }

            }
            else
            {
                intval = Convert.ToInt32(e.Value);
                if (this.IsRequired)
                {
                    this.validateDataError = (int)intval == 0;
                }
            }

            // When IsRequired is off, requiredCssClass and validateDataError are not changed here.
            if (this.IsRequired)
            {
                if (this.validateDataError)
                {
                    this.requiredCssClass = cErrorClass;
                }
                else
                {
                    this.requiredCssClass = cSuccessClass;
                }
            }

            // The boxed byte or int is unboxed to TEnum, which requires the matching underlying
            // type.
            selectedValue = (TEnum)intval;
            // Storing the numeric text lets the next render mark the matching option as selected.
            this.valueOfSelected = intval.ToString();
            // inform the parent component of the changed value
            await this.SelectedValueChanged.InvokeAsync(selectedValue);
        }
        #endregion ChangeSelectedValue
        #region GetEnumType
        //
        // Summary:
        //     Get Type Of TEnum!

        //
        // Returns:
        //     Type
        private static Type GetEnumType()
        {
            // Returns null for non-nullable types, so the fallback below returns TEnum itself.
            Type enumType = Nullable.GetUnderlyingType(typeof(TEnum));
            if (enumType != null) return enumType;
            return typeof(TEnum);
        }
        #endregion GetEnumType
        #region ValidateData
        //
        // Summary:
        //     To validate drop down value

        private void ValidateData()
        {
            try
            {
                // Only required dropdowns are checked; otherwise the error flag and class are
                // cleared.
                if (this.IsRequired)
                {
                    if ((typeof(TType).Name == "Byte"))
                    {
                        // Convert returns 0 for a null object, so a null nullable value is treated
                        // as missing.
                        var bytVal = Convert.ToByte(this.SelectedValue);
                        if (this.IsRequired)
                        {
                            this.validateDataError = bytVal == 0;
                        }
                    }
                    else
                    {
                        var integerVal = Convert.ToInt32(this.SelectedValue);
                        if (this.IsRequired)
                        {
                            this.validateDataError = integerVal == 0;
                        }
                    }
                    if (this.validateDataError)
                    {
                        this.requiredCssClass = cErrorClass;
                    }
                    else
                    {
                        this.requiredCssClass = cSuccessClass;
                    }
                }
                else
                {
                    // Clearing here leaves CssClass followed only by a trailing space in the
                    // rendered class.
                    this.validateDataError = false;
                    this.requiredCssClass = "";
                }
            }
            catch (Exception ex)
            {
                // Conversion failures are logged and leave the previous validation state as it
                // was.
                Console.WriteLine("AvDropDown: Unknown Error On ValidateData! : " + ex.Message);
            }

        }
        #endregion ValidateData
        #region BuildRenderTree
        //
        // Summary:
        //     Bild Render

        //
        // Parameters:
        //   __builder:
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {


            // Both branches render the same select. This branch wraps it in a Bootstrap-style
            // input-group div with PrependTemplate in a span.input-group-text. Each branch uses
            // its own sequence numbers.
            if (this.createInputgroup)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "input-group");
                if (PrependTemplate != null)
                {
                    __builder.OpenElement(2, "span");
                    __builder.AddAttribute(3, "class", "input-group-text");
                    __builder.AddContent(4, this.PrependTemplate);
                    __builder.CloseElement();
                }
                __builder.OpenElement(5, "select");
                __builder.AddAttribute(6, "id",
                    this.Id);
                __builder.AddAttribute(7, "title",
                    this.title);
                // Renders, for example, "form-select data-has-error" when a required value is 0.
                __builder.AddAttribute(8, "class",
                    this.CssClass + " " + this.requiredCssClass);
                // The browser sends the chosen option's value string, which ChangeSelectedValue
                // converts back to the enum.
                __builder.AddAttribute(9, "onchange",
                    EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => { return this.ChangeSelectedValue(e); }));

                // A template takes precedence over FirstItemText; if neither is set, no
                // placeholder is rendered.
                if (this.FirstItemTemplate != null)
                {
                    // Show First Item From Item Template
                    __builder.AddContent(10, this.FirstItemTemplate);
                }
                else if (!string.IsNullOrWhiteSpace(this.FirstItemText))
                {
                    // Show First From Item Text
                    __builder.OpenElement(11, "option");
                    __builder.AddAttribute(12, "value", this.FirstItemValue);
                    // A false boolean attribute is left out by Blazor, so only the matching option
                    // carries selected.
                    __builder.AddAttribute(13, "selected", this.FirstItemValue == this.valueOfSelected);
                    __builder.AddContent(14, this.FirstItemText);
                    __builder.CloseElement();
                }
                if (this.DataItems != null)
                {
                    foreach (var DataItem in this.DataItems)
                    {

                        __builder.OpenElement(15, "option");
                        __builder.AddAttribute(16, "value", DataItem.Key);
                        // Matches the option whose key text equals valueOfSelected, for example
                        // "3" == "3".
                        __builder.AddAttribute(17, "selected", DataItem.Key == this.valueOfSelected);
                        __builder.AddContent(18, DataItem.Value);
                        __builder.CloseElement();


                    }
                }
                // Closes the select first, then the input-group div.
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                // Same markup as the input-group branch, but without the wrapper div and with
                // sequence numbers 19–32.
                __builder.OpenElement(19, "select");
                __builder.AddAttribute(20, "id",
                    this.Id);
                __builder.AddAttribute(21, "title",
                    this.title);
                __builder.AddAttribute(22, "class",
                    this.CssClass + " " + this.requiredCssClass);
                __builder.AddAttribute(23, "onchange",
                    EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => { return this.ChangeSelectedValue(e); }));

                if (this.FirstItemTemplate != null)
                {
                    // Show First Item From Item Template
                    __builder.AddContent(24, this.FirstItemTemplate);
                }
                else if (!string.IsNullOrWhiteSpace(this.FirstItemText))
                {
                    // Show First From Item Text
                    __builder.OpenElement(25, "option");
                    __builder.AddAttribute(26, "value", this.FirstItemValue);
                    __builder.AddAttribute(27, "selected", this.FirstItemValue == this.valueOfSelected);
                    __builder.AddContent(28, this.FirstItemText);
                    __builder.CloseElement();
                }
                if (this.DataItems != null)
                {
                    foreach (var DataItem in this.DataItems)
                    {

                        __builder.OpenElement(29, "option");
                        __builder.AddAttribute(30, "value", DataItem.Key);
                        __builder.AddAttribute(31, "selected", DataItem.Key == this.valueOfSelected);
                        __builder.AddContent(32, DataItem.Value);
                        __builder.CloseElement();


                    }
                }
                __builder.CloseElement();
            }

            #endregion BuildRenderTree
        }


        #endregion Statements
    }
}
