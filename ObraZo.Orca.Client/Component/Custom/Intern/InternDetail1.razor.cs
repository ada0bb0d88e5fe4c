/*
 * Renders a read-only detail view of the intern record passed in DataItem, building the render
 * tree in code instead of Razor markup. BuildRenderTree wraps RenderContent in an AvContainer.
 * RenderContent lays out rows of labelled values through OpenRow, RenderField and RenderRemarks.
 * RenderField and RenderRemarks each open a region, so their inner sequence numbers start again at
 * zero. Below the fields, an optional command bar shows accept, reject and cancel buttons. Their
 * clicks are passed to the parent's EventCallback parameters, and this component changes no data
 * itself.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Constant;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.ViewModels.Custom.Intern;

namespace ObraZo.Orca.Client.Component.Custom.Intern;

public class InternDetail1:ComponentBase
{
    /// <summary>
    /// The plain CSS class for a displayed value; it is also the class given to the description
    /// view in RenderRemarks.
    /// </summary>
    private const string FieldClass = "form-control";
    /// <summary>
    /// Adds "ltrtext" to the value class; it is used for values such as the national code, mobile
    /// number, email and numeric fields.
    /// </summary>
    private const string LtrFieldClass = "form-control ltrtext";

    /// <summary>
    /// Defaults to true, but the command bar also needs ShowCancelButton, which defaults to false,
    /// so with no parameters set no buttons appear.
    /// </summary>
    [Parameter]
    public bool ShowButtons { get; set; } = true;

    /// <summary>
    /// Every field below reads from this model; when it is null, nothing at all is rendered.
    /// </summary>
    [Parameter]
    public InternViewModel DataItem { get; set; }

    [Parameter]
    public EventCallback OnOpenChangeAdminFieldsModal { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }

    [Parameter]
    public EventCallback OnReject { get; set; }

    [Parameter]
    public EventCallback OnConfirm { get; set; }

    [Parameter]
    public bool ShowCancelButton { get; set; }

    /// <summary>
    /// Each handler only awaits the matching parent callback, so the parent decides what opening
    /// the modal, cancelling, confirming or rejecting does.
    /// </summary>
    protected async Task HandleOpenChangeAdminFieldsModal()
    {
        await OnOpenChangeAdminFieldsModal.InvokeAsync();
    }

    protected async Task HandleCancel()
    {
        await OnCancel.InvokeAsync();
    }

    protected async Task Confirm()
    {
        await OnConfirm.InvokeAsync();
    }

    protected async Task Reject()
    {
        await OnReject.InvokeAsync();
    }

    /// <summary>
    /// Returning early on a null DataItem keeps RenderContent from dereferencing it; the container
    /// itself is skipped too.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (DataItem == null)
        {
            return;
        }

        builder.OpenComponent<AvContainer>(0);
        // The content is passed as the container's ChildContent fragment, so RenderContent runs
        // when AvContainer renders its child content.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        // This outer div holds all the field rows and both remarks blocks; it is closed just
        // before the command bar.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "av-form-content");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "alert alert-success");
        builder.AddAttribute(4, "role", "alert");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row mb-2");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        // OfficeName and FieldOfStudyName are read directly, while Quota and UnitRequested use
        // null-conditionals, so a missing quota or unit shows an empty value.
        RenderField(builder, 9, "col-12 col-sm-6 col-md-6", DataDictionary.Office, DataItem.OfficeName, FieldClass, "Office");
        RenderField(builder, 10, "col-12 col-sm-6 col-md-6", DataDictionary.StudyField, DataItem.FieldOfStudyName, FieldClass, "FieldOfStudy");
        RenderField(builder, 11, "col-12 col-sm-6 col-md-6", DataDictionary.Quota, DataItem.Quota?.Title, FieldClass, "Quota");
        RenderField(builder, 12, "col-12 col-sm-6 col-md-6", DataDictionary.RequestedIndustrialUnitForInternship, DataItem.UnitRequested?.Title, FieldClass, "Quota");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // OpenRow leaves its row div open; the closing CloseElement after the row's fields belongs
        // to that div.
        OpenRow(builder, 13);
        // This row reads Quota and Quota.University with null-conditionals, so a missing one
        // shows an empty field.
        RenderField(builder, 14, "col-12 col-md-6", DataDictionary.University, DataItem.Quota?.University?.Name, FieldClass, "Title");
        // The notice always shows Message5117, and the link to the university page is added only
        // when Quota is set, because its UniversityId is needed for the URL.
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col-12 col-md-6");
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "mb-3");
        builder.OpenComponent<AvAlert>(19);
        builder.AddAttribute(20, "Title", DataDictionary.Notice);
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(alert =>
        {
            alert.AddContent(0, SystemMessages.Message5117);
            if (DataItem.Quota != null)
            {
                alert.OpenElement(1, "a");
                alert.AddAttribute(2, "href", PageUrlConstants.GetCustomUniversityDetail(DataItem.Quota.UniversityId));
                alert.AddContent(3, DataDictionary.UniversityInformation);
                alert.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        // These three closes end, in order, the mb-3 div, the column div and the row opened by
        // OpenRow.
        builder.CloseElement();
        builder.CloseElement();

        OpenRow(builder, 22);
        RenderField(builder, 23, "col-12 col-sm-3 col-md-6", DataDictionary.FirstName, DataItem.FirstName, FieldClass);
        RenderField(builder, 24, "col-12 col-sm-3 col-md-6", DataDictionary.LastName, DataItem.LastName, FieldClass);
        builder.CloseElement();

        OpenRow(builder, 25);
        RenderField(builder, 26, "col-12 col-sm-6 col-md-6", DataDictionary.FatherName, DataItem.FatherName, FieldClass);
        RenderField(builder, 27, "col-12 col-sm-3 col-md-6", DataDictionary.NationalCode, DataItem.NationalCode, LtrFieldClass);
        builder.CloseElement();

        OpenRow(builder, 28);
        RenderField(builder, 29, "col-12 col-md-6", DataDictionary.MobileNo, DataItem.MobileNo, LtrFieldClass);
        RenderField(builder, 30, "col-12 col-md-6", DataDictionary.Email, DataItem.Email, LtrFieldClass);
        builder.CloseElement();

        OpenRow(builder, 31);
        RenderField(builder, 32, "col-12 col-sm-3 col-md-6", DataDictionary.StudentNumber, DataItem.StudentNumber, LtrFieldClass);
        RenderField(builder, 33, "col-12 col-sm-3 col-md-6", DataDictionary.StudyField, DataItem.FieldOfStudy, FieldClass);
        builder.CloseElement();

        OpenRow(builder, 34);
        RenderField(builder, 35, "col-12 col-md-3", DataDictionary.MandatoryInternshipHours, DataItem.MandatoryInternshipHours, LtrFieldClass);
        RenderField(builder, 36, "col-12 col-md-3", DataDictionary.Semester, DataItem.SemeseterNumber, LtrFieldClass);
        RenderField(builder, 37, "col-12 col-md-3", DataDictionary.UnitsPassedCount, DataItem.UnitsPassedCount, LtrFieldClass);
        RenderField(builder, 38, "col-12 col-md-3", DataDictionary.GPA, DataItem.GPA, LtrFieldClass);
        builder.CloseElement();

        OpenRow(builder, 39);
        RenderField(builder, 40, "col-12 col-md-3", DataDictionary.Telephone, DataItem.Telephone, FieldClass);
        // Gender always goes through the display-name lookup, while the two level fields below
        // first test for the enum's default value.
        RenderField(builder, 41, "col-12 col-md-3", DataDictionary.Gender, EnumUtility.GetDisplayName<GenderEnum>(DataItem.Gender), FieldClass);
        // A level left at its enum default shows "-" instead of a display name.
        RenderField(builder, 42, "col-12 col-md-3", DataDictionary.ICDLLevel,
            DataItem.ICDLLevel != default(ICDLLevelEnum) ? EnumUtility.GetDisplayName<ICDLLevelEnum>(DataItem.ICDLLevel) : "-", FieldClass);
        RenderField(builder, 43, "col-12 col-md-3", DataDictionary.EnglishLanguageLevel,
            DataItem.EnglishLanguageLevel != default(EnglishLanguageLevelEnum) ? EnumUtility.GetDisplayName<EnglishLanguageLevelEnum>(DataItem.EnglishLanguageLevel) : "-", FieldClass);
        builder.CloseElement();

        OpenRow(builder, 44);
        RenderField(builder, 45, "col-12", DataDictionary.OtherSpecializedSoftware, DataItem.OtherSpecializedSoftware, FieldClass);
        builder.CloseElement();

        OpenRow(builder, 46);
        RenderField(builder, 47, "col-12", DataDictionary.Address, DataItem.Address, FieldClass);
        builder.CloseElement();

        // The block is shown when either value is present; for example, an empty ManagerName with
        // ActivityDesc set still renders, with an empty name field.
        if (!string.IsNullOrEmpty(DataItem.ManagerName) || !string.IsNullOrEmpty(DataItem.ActivityDesc))
        {
            RenderRemarks(builder, 48, "alert alert-success mb-3", DataDictionary.ManagerName, DataItem.ManagerName, DataDictionary.ActivityDesc, DataItem.ActivityDesc);
        }

        // The evaluator block follows the same either-value rule; its alert class has no "mb-3",
        // which the manager block uses.
        if (!string.IsNullOrEmpty(DataItem.EvaluatorName) || !string.IsNullOrEmpty(DataItem.EvaluateDesc))
        {
            RenderRemarks(builder, 49, "alert alert-success", DataDictionary.EvaluatorName, DataItem.EvaluatorName, DataDictionary.EvaluateDesc, DataItem.EvaluateDesc);
        }

        // Closing the form-content div here places the command bar outside it.
        builder.CloseElement();

        // Both flags must be true for the bar to exist, so setting ShowButtons to false hides the
        // accept, reject and cancel buttons alike.
        if (ShowButtons && ShowCancelButton)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "box-command");
            // Only an intern not checked yet is accepted or rejected; the page opens its dialog.
            if (DataItem.Status == InternStatusEnum.DontChecked)
            {
                // Confirm and Reject are bound through EventCallback.Factory with this component
                // as receiver, so the click is routed through this component before reaching the
                // parent callbacks.
                builder.OpenComponent<AvButton>(54);
                builder.AddAttribute(55, "Text", Buttons.Accept);
                builder.AddAttribute(56, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Primary);
                builder.AddAttribute(57, "IconCssClass", "bi-check");
                builder.AddAttribute(58, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Confirm));
                builder.CloseComponent();
                builder.OpenComponent<AvButton>(59);
                builder.AddAttribute(60, "Text", Buttons.Reject);
                builder.AddAttribute(61, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Danger);
                builder.AddAttribute(62, "IconCssClass", "bi-x");
                builder.AddAttribute(63, "OnClick", EventCallback.Factory.Create<EventArgs>(this, Reject));
                builder.CloseComponent();
            }
            if (ShowCancelButton)
            {
                builder.OpenComponent<AvCancelButton>(52);
                builder.AddAttribute(53, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleCancel));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The caller must close the row div this opens with its own CloseElement after adding the
    /// row's fields.
    /// </summary>
    private static void OpenRow(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.CloseRegion();
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence, "class", "row");
    }

    /// <summary>
    /// The region gives each call its own sequence space, which is why the fixed numbers 0 to 9 can
    /// repeat across many fields in one parent.
    /// </summary>
    private static void RenderField(RenderTreeBuilder builder, int sequence, string columnClass, string label, object value, string valueClass, string labelFor = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        // A "for" attribute is written only when labelFor is given; most fields pass none.
        if (labelFor != null)
        {
            builder.AddAttribute(5, "for", labelFor);
        }
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", valueClass);
        // The value is taken as object, so strings, numbers and display names share one path; a
        // null value leaves the value div empty.
        builder.AddContent(9, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The name is shown through RenderField inside a row, while the description goes to an
    /// AvTextView with the plain field class, under its own label.
    /// </summary>
    private static void RenderRemarks(RenderTreeBuilder builder, int sequence, string alertClass, string nameLabel, string name, string descriptionLabel, string description)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", alertClass);
        builder.AddAttribute(2, "role", "alert");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        // Nesting RenderField inside this region works because RenderField opens a further region,
        // so its numbers do not clash with the ones here.
        RenderField(builder, 5, "col-12 col-md-6", nameLabel, name, FieldClass);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.OpenElement(7, "label");
        builder.AddContent(8, descriptionLabel);
        builder.CloseElement();
        builder.OpenComponent<AvTextView>(9);
        builder.AddAttribute(10, "Text", description);
        builder.AddAttribute(11, "CssClass", FieldClass);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
