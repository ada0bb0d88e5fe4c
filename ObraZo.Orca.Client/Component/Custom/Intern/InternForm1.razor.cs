/*
 * Edits one intern application through a parent-driven form. With FormMode at None it shows
 * DataItem read-only, with edit and delete buttons while the item is unchecked. In Insert or Edit
 * mode it renders an EditForm over EditorDataItem, which ChangeFormMode creates together with
 * editContext, so that call must run before the editor can render. The editor chains four
 * dropdowns: office, field of study, quota and unit. Each pick fetches the next list from
 * CategoryService or QuotaService, and a quota or unit pick also refreshes remainingInternCount.
 * That count, disableSaveButton and editContext decide whether HandleSubmit passes the edited copy
 * up through OnValidSubmit.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Container;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.Custom.Intern;
using ObraZo.Orca.ViewModels.Custom.Quota;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.General.Category;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using Tewr.Blazor.FileReader;
using static System.Net.Mime.MediaTypeNames;

namespace ObraZo.Orca.Client.Component.Custom.Intern;

/// <summary>
/// All markup is built in code through RenderTreeBuilder. Each sequence number is a fixed literal,
/// so the diffing matches the same frame between renders; helpers open regions so their own
/// numbering can restart at zero.
/// </summary>
public class InternForm1 : ComponentBase
{
    #region Fields

    [Inject] private WebAppSetting WebAppSetting { get; set; }

    /// <summary>
    /// Used only by HandleSubmit, to report the first check that fails.
    /// </summary>
    [Inject] private IToastService ToastService { get; set; }

    /// <summary>
    /// Supplies the approved quotas for an office and field of study, and the places left on a
    /// quota.
    /// </summary>
    [Inject] private QuotaService QuotaService { get; set; }

    /// <summary>
    /// Supplies the fields of study that have confirmed quotas under an office, and that office's
    /// units.
    /// </summary>
    [Inject] private CategoryService CategoryService { get; set; }

    /// <summary>
    /// Null until ChangeFormMode enters Insert or Edit. It wraps EditorDataItem, is handed to the
    /// EditForm, and HandleSubmit calls Validate on it.
    /// </summary>
    private EditContext? editContext { get; set; }
    #endregion Fields
    #region Properties

    /// <summary>
    /// The value is specified by upper component. On change of '<see cref="FormMode"/>', '<see cref="OnModeChanged"/>' is notified.
    /// </summary>
    [Parameter] public FormEditorModeEnum FormMode { get; set; }

    /// <summary>
    /// The value is specified by upper component. On change of '<see cref="DataItem"/>', '<see cref="DataItemChanged"/>' is notified.
    /// </summary>
    [Parameter] public InternViewModel DataItem { get; set; }

    /// <summary>
    /// Items for the first dropdown; the office dropdown is not rendered while this is null.
    /// </summary>
    [Parameter] public IList<CategoryViewModel> OfficeList { get; set; }

    /// <summary>
    /// notify stste changed in '<see cref="FormMode"/>' to upper component
    /// </summary>
    [Parameter] public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

    /// <summary>
    /// notify the selected id for deleting to upper component
    /// </summary>
    [Parameter] public EventCallback<Guid> OnItemDeleting { get; set; }

    /// <summary>
    /// notify state changed in '<see cref="DataItem"/>' to upper component
    /// </summary>
    [Parameter] public EventCallback<InternViewModel> DataItemChanged { get; set; }

    /// <summary>
    /// notify while Create/Edit action called and validation passed
    /// </summary>
    [Parameter] public EventCallback<InternViewModel> OnValidSubmit { get; set; }


    /// <summary>
    /// The value is a copy of <see cref="DataItem"/> to change it inside the component.
    /// The value is being set in '<see cref="ChangeFormMode"/>'.
    /// </summary>
    private InternViewModel EditorDataItem { get; set; }

    /// <summary>
    /// officeId mirrors the chosen office; ChangeFormMode (Edit) and HandleOfficeChanged set it,
    /// and HandleStudyFieldChanged passes it to the quota lookup.
    /// </summary>
    Guid officeId, fieldOfStudyId;
    /// <summary>
    /// A null list hides its dropdown, so each level of the chain appears only after the level
    /// above has been chosen or loaded. Insert clears both lists.
    /// </summary>
    private IList<CategoryViewModel>? fieldOfStudies, unitsRequest;
    /// <summary>
    /// Approved quotas for the chosen field of study and office; null hides the quota dropdown.
    /// </summary>
    private IList<QuotaViewModel>? quotasOfUniversity;
    private IList<QuotaViewModel>? quotaList { get; set; }
    /// <summary>
    /// Set from QuotaService in Edit mode, on a non-empty quota pick and on each unit pick.
    /// HandleSubmit, the save button and the warning alert all read it.
    /// </summary>
    int remainingInternCount;

    AttachmentData FileAttachment { get; set; }
    #endregion Properties
    #region lifeCycle methods

    /// <summary>
    /// Nothing is loaded here; every fetch happens when the mode or a dropdown changes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    #endregion lifeCycle methods

    #region ui events

    /// <summary>
    /// Sends null back through DataItemChanged so a parent bound to DataItem clears its copy too.
    /// With FormMode at None and DataItem null, BuildRenderTree then renders nothing.
    /// </summary>
    protected async Task ResetDataItem()
    {
        DataItem = null;
        await DataItemChanged.InvokeAsync(DataItem);
    }
    /// <summary>
    /// Clears the local item first, then hands the id to the parent. Removing the record is left to
    /// the OnItemDeleting handler.
    /// </summary>
    protected async Task DeleteData(Guid selectedId)
    {
        DataItem = null;
        await OnItemDeleting.InvokeAsync(selectedId);
    }

    /// <summary>
    /// disableSaveButton becomes true when the unit dropdown is set back to its empty choice. Edit
    /// mode and any non-empty unit pick set it back to false.
    /// </summary>
    bool showUnits, disableSaveButton = false;

    /// <summary>
    /// Saving the data while creating or editing item. 
    /// </summary>
    protected async Task HandleSubmit()
    {
        // The checks run in this order: office, field of study, quota, places left, then data
        // annotation validation. The first one that fails shows its own toast and stops the rest,
        // so OnValidSubmit fires only when all five pass. For example, with an office chosen but
        // FieldOfStudyId still Guid.Empty, the StudyField dropdown message is shown. With a quota
        // chosen and remainingInternCount at 0, the intern-count message is shown and Validate is
        // never called.
        if (EditorDataItem.OfficeId != Guid.Empty)
        {
            if (EditorDataItem.FieldOfStudyId != Guid.Empty)
            {
                if (EditorDataItem.QuotaId != Guid.Empty)
                {
                    // remainingInternCount holds the count for the chosen quota, fetched when the
                    // editor opens, the quota changes or a unit is chosen, so zero or a negative
                    // value blocks the submit.
                    if (remainingInternCount > 0)
                        if (editContext.Validate())
                            await OnValidSubmit.InvokeAsync(EditorDataItem);
                        else
                            ToastService.ShowError(SystemMessages.Message9004);
                    else
                        ToastService.ShowError(string.Format(SystemMessages.Message5114, DataDictionary.Intern));
                }
                else
                    ToastService.ShowError(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Quota));
            }
            else
                ToastService.ShowError(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.StudyField));
        }
        else
            ToastService.ShowError(string.Format(SystemMessages.SelectedDropDownRequired, DataDictionary.Office));
    }


    /// <summary>
    /// show input dialogs by change mode externaly
    /// </summary>
    protected async Task HandleChangeMode(FormEditorModeEnum newMode)
    {
        // Bound to the edit button of the detail view; takes the same path as ChangeMode.
        await ChangeFormMode(newMode);
    }

    #endregion ui events

    #region custom methods

    /// <summary>
    /// show input dialogs by change mode internaly
    /// </summary>
    public async Task ChangeMode(FormEditorModeEnum newMode)
    {
        // Public so the parent, through a component reference, can open the editor or close it.
        // The editor's cancel button also calls it with None.
        await ChangeFormMode(newMode);
    }
    /// <summary>
    /// send new mode to upper component
    /// </summary>
    private async Task ChangeFormMode(FormEditorModeEnum newMode)
    {
        // FormMode is a parameter, so a later parent render can set it again. OnModeChanged at the
        // end lets the parent keep its own value in step.
        FormMode = newMode;
        switch (newMode)
        {
            // Dropping the copy closes the editor; BuildRenderTree then shows DataItem again if it
            // is set. editContext is left as is, but it is not rendered without EditorDataItem.
            case FormEditorModeEnum.None:
                EditorDataItem = null;
                break;
            // Clearing the three dependent lists leaves only the office dropdown showing. A fresh
            // EditContext over the new empty model keeps validation messages from an earlier
            // session off the form.
            case FormEditorModeEnum.Insert:
                fieldOfStudies = null;
                quotasOfUniversity = null;
                unitsRequest = null;
                EditorDataItem = new InternViewModel();
                editContext = new EditContext(EditorDataItem);
                break;
            // Requires DataItem to be set. The editor works on DataItem.Clone(), so DataItem
            // itself is left alone until the parent handles OnValidSubmit. All three lists are
            // loaded from the saved office and field of study so the saved picks show in the
            // dropdowns. The awaits run one after another, and OnModeChanged fires only after all
            // of them have finished.
            case FormEditorModeEnum.Edit:
                EditorDataItem = DataItem.Clone();
                editContext = new EditContext(EditorDataItem);
                officeId = EditorDataItem.OfficeId;
                fieldOfStudies = await CategoryService.GetConfirmedQuotaSubCategoriesAsync(EditorDataItem.OfficeId);
                quotasOfUniversity = await QuotaService.GetUniversityQuotas(EditorDataItem.FieldOfStudyId, EditorDataItem.OfficeId, QuotaStatusEnum.Approve);
                unitsRequest = await CategoryService.GetSubCategoriesByPartTypeAsync(EditorDataItem.OfficeId, CategoryItemPartTypeEnum.Unit);
                // The saved intern has its unit, so the places left on its quota are loaded now
                // rather than on a unit pick.
                disableSaveButton = false;
                remainingInternCount = await QuotaService.GetRemainingNumberQuotaAsync(EditorDataItem.QuotaId);
                break;
        }
        // Fires after EditorDataItem, editContext and the lists are ready, so a parent re-render
        // triggered by it finds the editor state complete.
        await OnModeChanged.InvokeAsync(newMode);
    }



    /// <summary>
    /// A new office reloads the fields of study and clears the field of study, quota and unit
    /// chosen for the old office, with the quota and unit lists.
    /// </summary>
    protected async Task HandleOfficeChanged(Guid e)
    {
        EditorDataItem.OfficeId = e;
        EditorDataItem.FieldOfStudyId = default;
        EditorDataItem.QuotaId = default;
        EditorDataItem.UnitRequestedId = default;
        quotasOfUniversity = null;
        unitsRequest = null;
        // Kept in step with EditorDataItem.OfficeId because the quota lookup in
        // HandleStudyFieldChanged reads this field.
        officeId = e;
        // Runs after the clears, so the field-of-study dropdown keeps no entry or selection from
        // the old office.
        fieldOfStudies = await CategoryService.GetConfirmedQuotaSubCategoriesAsync(e);
    }

    protected async Task HandleStudyFieldChanged(Guid e)
    {
        // The quota list is fetched for the new field of study and officeId, approved quotas only.
        // The unit list and the chosen unit are kept.
        EditorDataItem.FieldOfStudyId = e;
        // The quota chosen for the old field of study is cleared, since it is not in the new list.
        EditorDataItem.QuotaId = default;
        quotasOfUniversity = await QuotaService.GetUniversityQuotas(e, officeId, QuotaStatusEnum.Approve);
    }

    protected async Task HandleQuotaChanged(Guid e)
    {
        // The unit list depends only on the office, so it is fetched on every quota pick, and the
        // unit dropdown appears as soon as any quota is chosen.
        EditorDataItem.QuotaId = e;
        unitsRequest = await CategoryService.GetSubCategoriesByPartTypeAsync(EditorDataItem.OfficeId, CategoryItemPartTypeEnum.Unit);
        // A unit already chosen stays, so the places left are fetched for the new quota here too.
        if (e != Guid.Empty)
            remainingInternCount = await QuotaService.GetRemainingNumberQuotaAsync(e);
    }

    protected async Task HandleUnitsRequestChanged(Guid e)
    {
        // Choosing the empty first item of the unit dropdown disables the save button; any real
        // unit enables it again.
        if (e == Guid.Empty)
            disableSaveButton = true;
        else
            disableSaveButton = false;
        EditorDataItem.UnitRequestedId = e;
        // Fetched for EditorDataItem.QuotaId as it stands; the unit id itself is not passed to the
        // service.
        remainingInternCount = await QuotaService.GetRemainingNumberQuotaAsync(EditorDataItem.QuotaId);
    }


    #endregion custom methods

    #region render

    /// <summary>
    /// shows the selected item while no editing is in progress, otherwise the input form
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Renders nothing when FormMode is None and DataItem is null, or when FormMode is Insert
        // or Edit but ChangeFormMode has not created EditorDataItem. Each branch uses its own
        // sequence numbers.
        if (FormMode == FormEditorModeEnum.None)
        {
            if (DataItem != null)
            {
                builder.OpenComponent<AvContainer>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildDetailContent);
                builder.CloseComponent();
            }
        }
        else if (EditorDataItem != null)
        {
            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "EditContext", editContext);
            builder.AddAttribute(4, "enctype", "multipart/form-data");
            // OnSubmit is used instead of OnValidSubmit, so HandleSubmit runs on every submit and
            // can report the dropdown checks before it calls editContext.Validate itself.
            builder.AddAttribute(5, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSubmit));
            // The EditContext argument is ignored; the editor reads the component's own fields.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildEditorForm));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// read-only view of '<see cref="DataItem"/>'
    /// </summary>
    private void BuildDetailContent(RenderTreeBuilder builder)
    {
        // Bootstrap column classes shared by the detail rows.
        const string halfColumn = "col-12 col-sm-6 col-md-6";
        const string narrowColumn = "col-12 col-sm-3 col-md-6";
        const string mediumColumn = "col-12 col-md-6";
        const string quarterColumn = "col-12 col-md-3";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "av-form-content");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "alert alert-success");
        builder.AddAttribute(4, "role", "alert");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row mb-2");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "row");
        // Quota and UnitRequested are read with null-conditional access, so a missing one renders
        // as empty content.
        AddDetailField(builder, 9, halfColumn, "Office", DataDictionary.Office, "form-control", DataItem.OfficeName);
        AddDetailField(builder, 10, halfColumn, "FieldOfStudy", DataDictionary.StudyField, "form-control", DataItem.FieldOfStudyName);
        AddDetailField(builder, 11, halfColumn, "Quota", DataDictionary.Quota, "form-control", DataItem.Quota?.Title);
        // A null labelFor leaves the label without a for attribute; AddDetailField checks for
        // that.
        AddDetailField(builder, 12, halfColumn, null, DataDictionary.RequestedIndustrialUnitForInternship, "form-control", DataItem.UnitRequested?.Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");
        AddDetailField(builder, 15, narrowColumn, null, DataDictionary.FirstName, "form-control", DataItem.FirstName);
        AddDetailField(builder, 16, narrowColumn, null, DataDictionary.LastName, "form-control", DataItem.LastName);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "row");
        AddDetailField(builder, 19, halfColumn, null, DataDictionary.FatherName, "form-control", DataItem.FatherName);
        AddDetailField(builder, 20, narrowColumn, null, DataDictionary.NationalCode, "form-control ltrtext", DataItem.NationalCode);
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "row");
        AddDetailField(builder, 23, mediumColumn, null, DataDictionary.MobileNo, "form-control ltrtext", DataItem.MobileNo);
        AddDetailField(builder, 24, mediumColumn, null, DataDictionary.Email, "form-control ltrtext", DataItem.Email);
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "row");
        AddDetailField(builder, 27, narrowColumn, null, DataDictionary.StudentNumber, "form-control ltrtext", DataItem.StudentNumber);
        AddDetailField(builder, 28, narrowColumn, null, DataDictionary.StudyField, "form-control", DataItem.FieldOfStudy);
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "row");
        AddDetailField(builder, 31, quarterColumn, null, DataDictionary.MandatoryInternshipHours, "form-control ltrtext", DataItem.MandatoryInternshipHours);
        AddDetailField(builder, 32, quarterColumn, null, DataDictionary.Semester, "form-control ltrtext", DataItem.SemeseterNumber);
        AddDetailField(builder, 33, quarterColumn, null, DataDictionary.UnitsPassedCount, "form-control ltrtext", DataItem.UnitsPassedCount);
        AddDetailField(builder, 34, quarterColumn, null, DataDictionary.GPA, "form-control ltrtext", DataItem.GPA);
        builder.CloseElement();

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "row");
        AddDetailField(builder, 37, quarterColumn, null, DataDictionary.Telephone, "form-control", DataItem.Telephone);
        // Gender always goes through its display name. ICDL and English level show "-" when they
        // hold the enum's default value.
        AddDetailField(builder, 38, quarterColumn, null, DataDictionary.Gender, "form-control", EnumUtility.GetDisplayName<GenderEnum>(DataItem.Gender));
        AddDetailField(builder, 39, quarterColumn, null, DataDictionary.ICDLLevel, "form-control",
            DataItem.ICDLLevel != default ? EnumUtility.GetDisplayName<ICDLLevelEnum>(DataItem.ICDLLevel) : "-");
        AddDetailField(builder, 40, quarterColumn, null, DataDictionary.EnglishLanguageLevel, "form-control",
            DataItem.EnglishLanguageLevel != default ? EnumUtility.GetDisplayName<EnglishLanguageLevelEnum>(DataItem.EnglishLanguageLevel) : "-");
        builder.CloseElement();

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "row");
        AddDetailField(builder, 43, "col-12", null, DataDictionary.OtherSpecializedSoftware, "form-control", DataItem.OtherSpecializedSoftware);
        builder.CloseElement();

        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "row");
        AddDetailField(builder, 46, "col-12", null, DataDictionary.Address, "form-control", DataItem.Address);
        builder.CloseElement();

        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "box-command");
        // Edit and delete are offered only while the application is not checked yet. Cancel is always
        // available.
        if (DataItem.Status == InternStatusEnum.DontChecked)
        {
            builder.OpenComponent<AvEditButton>(49);
            // Goes through HandleChangeMode, which clones DataItem into the editor and loads the
            // dropdown lists.
            builder.AddAttribute(50, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => HandleChangeMode(FormEditorModeEnum.Edit)));
            builder.CloseComponent();
            builder.OpenComponent<AvDeleteButton>(51);
            // DataItem.Id is read when the button is clicked, and before DeleteData runs, because
            // the argument is evaluated first; DeleteData then sets DataItem to null.
            builder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(DataItem.Id)));
            builder.CloseComponent();
        }
        builder.OpenComponent<AvCancelButton>(53);
        // Cancel in the detail view clears the selected item through ResetDataItem.
        builder.AddAttribute(54, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ResetDataItem()));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildEditorForm(RenderTreeBuilder builder)
    {
        // Connects the model's data annotations to the cascaded EditContext. Both
        // editContext.Validate in HandleSubmit and the ValidationMessage components rely on this.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<AvContainer>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildEditorContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// input form of '<see cref="EditorDataItem"/>'
    /// </summary>
    private void BuildEditorContent(RenderTreeBuilder builder)
    {
        const string halfColumn = "col-12 col-sm-6 col-md-6";
        const string mediumColumn = "col-12 col-md-6";
        const string quarterColumn = "col-12 col-md-3";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "av-form-header");
        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "h4");
        // The header shows the edit title only in Edit mode and the insert title otherwise.
        builder.AddContent(4, FormMode == FormEditorModeEnum.Edit ? DataDictionary.ComponentModeEdit : DataDictionary.ComponentModeInsert);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "av-form-content");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "alert alert-success");
        builder.AddAttribute(9, "role", "alert");
        builder.OpenElement(10, "h4");
        builder.AddAttribute(11, "class", "alert-heading mb-4");
        builder.AddContent(12, DataDictionary.ChooseCenter);
        builder.CloseElement();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", halfColumn);
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "mb-3");
        if (OfficeList != null)
        {
            builder.OpenElement(19, "label");
            builder.AddAttribute(20, "for", "Office");
            builder.AddContent(21, DataDictionary.Office);
            builder.CloseElement();
            builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(22);
            builder.AddAttribute(23, "Id", "Office");
            builder.AddAttribute(24, "DataItems", OfficeList);
            builder.AddAttribute(25, "FirstItemText", DataDictionary.Choose);
            // No SelectedValue is passed to the office dropdown; the saved office is marked
            // through each item's Selected flag.
            builder.AddAttribute(26, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleOfficeChanged));
            builder.AddAttribute(27, "ItemTemplate", (RenderFragment<CategoryViewModel>)(office => itemBuilder =>
            {
                itemBuilder.OpenComponent<AvDropdownItem>(0);
                itemBuilder.AddAttribute(1, "Text", office.Title);
                itemBuilder.AddAttribute(2, "Value", office.Id);
                itemBuilder.AddAttribute(3, "Selected", office.Id == EditorDataItem.OfficeId);
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", halfColumn);
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "mb-3");
        // The field-of-study block appears only once fieldOfStudies is loaded, after an office
        // pick or in Edit mode.
        if (fieldOfStudies != null)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "mb-3");
            builder.OpenElement(36, "label");
            builder.AddAttribute(37, "for", "StudyField");
            builder.AddContent(38, DataDictionary.StudyField);
            builder.CloseElement();
            builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(39);
            builder.AddAttribute(40, "Id", "StudyField");
            builder.AddAttribute(41, "DataItems", fieldOfStudies);
            builder.AddAttribute(42, "FirstItemText", DataDictionary.Choose);
            builder.AddAttribute(43, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleStudyFieldChanged));
            // Each option is marked selected when its id equals the model's value, which is how
            // the saved field of study shows in Edit mode.
            builder.AddAttribute(44, "ItemTemplate", (RenderFragment<CategoryViewModel>)(studyField => itemBuilder =>
                AddOption(itemBuilder, studyField.Id, studyField.Id == EditorDataItem.FieldOfStudyId, studyField.Title)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", halfColumn);
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "mb-3");
        if (quotasOfUniversity != null)
        {
            builder.OpenElement(49, "label");
            builder.AddAttribute(50, "for", "Quota");
            builder.AddContent(51, DataDictionary.Quota);
            builder.CloseElement();
            builder.OpenComponent<AvDropdown<QuotaViewModel, Guid>>(52);
            builder.AddAttribute(53, "Id", "Quota");
            builder.AddAttribute(54, "IsRequired", true);
            builder.AddAttribute(55, "DataItems", quotasOfUniversity);
            builder.AddAttribute(56, "SelectedValue", EditorDataItem.QuotaId);
            builder.AddAttribute(57, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleQuotaChanged));
            builder.AddAttribute(58, "FirstItemText", DataDictionary.Choose);
            // The first item carries Guid.Empty, so choosing "Choose" stores an empty QuotaId,
            // which HandleSubmit rejects.
            builder.AddAttribute(59, "FirstItemValue", Guid.Empty.ToString());
            builder.AddAttribute(60, "ItemTemplate", (RenderFragment<QuotaViewModel>)(quota => itemBuilder =>
                AddOption(itemBuilder, quota.Id, quota.Id == EditorDataItem.QuotaId, quota.Title)));
            builder.CloseComponent();
            // Shows annotation errors for QuotaId beneath the dropdown.
            AddValidationMessage(builder, 61, () => EditorDataItem.QuotaId);
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "col-12 col-sm-6");
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "mb-3");
        // The unit dropdown appears once unitsRequest is loaded by a quota pick or by Edit mode.
        if (unitsRequest != null)
        {
            builder.OpenElement(66, "label");
            builder.AddAttribute(67, "for", "Quota");
            builder.AddContent(68, DataDictionary.RequestedIndustrialUnitForInternship);
            builder.CloseElement();
            builder.OpenComponent<AvDropdown<CategoryViewModel, Guid>>(69);
            builder.AddAttribute(70, "Id", "Quota");
            builder.AddAttribute(71, "IsRequired", true);
            builder.AddAttribute(72, "DataItems", unitsRequest);
            builder.AddAttribute(73, "SelectedValue", EditorDataItem.UnitRequestedId);
            builder.AddAttribute(74, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleUnitsRequestChanged));
            builder.AddAttribute(75, "FirstItemText", DataDictionary.Choose);
            // As with the quota dropdown, the empty first item maps to Guid.Empty, which
            // HandleUnitsRequestChanged turns into a disabled save button.
            builder.AddAttribute(76, "FirstItemValue", Guid.Empty.ToString());
            builder.AddAttribute(77, "ItemTemplate", (RenderFragment<CategoryViewModel>)(unit => itemBuilder =>
                AddOption(itemBuilder, unit.Id, unit.Id == EditorDataItem.UnitRequestedId, unit.Title)));
            builder.CloseComponent();
            AddValidationMessage(builder, 78, () => EditorDataItem.UnitRequestedId);
        }
        builder.CloseElement();
        builder.CloseElement();

        // The places-left warning appears only while a unit is chosen, for the chosen quota.
        if (EditorDataItem.UnitRequestedId != Guid.Empty)
        {
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", halfColumn);
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "mb-3");
            builder.OpenComponent<AvAlert>(83);
            // remainingInternCount is formatted into the message as it stood at the last fetch.
            builder.AddAttribute(84, "Title", string.Format(SystemMessages.Message5113, remainingInternCount));
            builder.AddAttribute(85, "Theme", ThemeTypeEnum.Warning);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "row");
        // TextInput builds the input and its validation message. IsRequired reads the flag from
        // the model for the named property, and the number is the input's MaxLength, for example
        // 64 for names and 10 for the national code.
        AddEditorField(builder, 88, mediumColumn, "FirstName", DataDictionary.FirstName,
            TextInput<AvInputText>("FirstName", null, IsRequired("FirstName"), 64, EditorDataItem.FirstName, value => EditorDataItem.FirstName = value, () => EditorDataItem.FirstName));
        AddEditorField(builder, 89, mediumColumn, "LastName", DataDictionary.LastName,
            TextInput<AvInputText>("LastName", null, IsRequired("LastName"), 64, EditorDataItem.LastName, value => EditorDataItem.LastName = value, () => EditorDataItem.LastName));
        builder.CloseElement();

        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "row");
        AddEditorField(builder, 92, mediumColumn, "FatherName", DataDictionary.FatherName,
            TextInput<AvInputText>("FatherName", null, IsRequired("FatherName"), 64, EditorDataItem.FatherName, value => EditorDataItem.FatherName = value, () => EditorDataItem.FatherName));
        AddEditorField(builder, 93, mediumColumn, "NationalCode", DataDictionary.NationalCode,
            TextInput<AvInputText>("NationalCode", "form-control ltrtext", IsRequired("NationalCode"), 10, EditorDataItem.NationalCode, value => EditorDataItem.NationalCode = value, () => EditorDataItem.NationalCode));
        builder.CloseElement();

        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "row");
        AddEditorField(builder, 96, mediumColumn, "MobileNo", DataDictionary.MobileNo,
            TextInput<AvInputText>("MobileNo", "form-control ltrtext", IsRequired("MobileNo"), 11, EditorDataItem.MobileNo, value => EditorDataItem.MobileNo = value, () => EditorDataItem.MobileNo));
        AddEditorField(builder, 97, mediumColumn, "Email", DataDictionary.Email,
            TextInput<AvInputText>("Email", "form-control ltrtext", IsRequired("Email"), 64, EditorDataItem.Email, value => EditorDataItem.Email = value, () => EditorDataItem.Email));
        builder.CloseElement();

        builder.OpenElement(98, "div");
        builder.AddAttribute(99, "class", "row");
        AddEditorField(builder, 100, mediumColumn, "StudentNumber", DataDictionary.StudentNumber,
            TextInput<AvInputText>("StudentNumber", "form-control ltrtext", IsRequired("StudentNumber"), 16, EditorDataItem.StudentNumber, value => EditorDataItem.StudentNumber = value, () => EditorDataItem.StudentNumber));
        AddEditorField(builder, 101, mediumColumn, "FieldOfStudy", DataDictionary.StudyField,
            TextInput<AvInputText>("FieldOfStudy", null, IsRequired("FieldOfStudy"), 256, EditorDataItem.FieldOfStudy, value => EditorDataItem.FieldOfStudy = value, () => EditorDataItem.FieldOfStudy));
        builder.CloseElement();

        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "row");
        // Only MandatoryInternshipHours passes an IsRequired flag and a field expression. Semester
        // and units passed get no validation message, and Semester no MaxLength either.
        AddEditorField(builder, 104, quarterColumn, "MandatoryInternshipHours", DataDictionary.MandatoryInternshipHours,
            IntInput("MandatoryInternshipHours", IsRequired("MandatoryInternshipHours"), 3, EditorDataItem.MandatoryInternshipHours, value => EditorDataItem.MandatoryInternshipHours = value, () => EditorDataItem.MandatoryInternshipHours));
        AddEditorField(builder, 105, quarterColumn, "Semseter", DataDictionary.Semester,
            IntInput("Semseter", null, null, EditorDataItem.SemeseterNumber, value => EditorDataItem.SemeseterNumber = value));
        AddEditorField(builder, 106, quarterColumn, "UnitsPassedCount", DataDictionary.UnitsPassedCount,
            IntInput("UnitsPassedCount", null, 3, EditorDataItem.UnitsPassedCount, value => EditorDataItem.UnitsPassedCount = value));
        // GPA is built inline because IntInput handles only int. It is limited to 5 characters and
        // shows no validation message.
        AddEditorField(builder, 107, quarterColumn, "GPA", DataDictionary.GPA, gpaBuilder =>
        {
            gpaBuilder.OpenComponent<AvInputNumber<double>>(0);
            gpaBuilder.AddAttribute(1, "Id", "GPA");
            gpaBuilder.AddAttribute(2, "CssClass", "form-control ltrtext");
            gpaBuilder.AddAttribute(3, "MaxLength", (byte)5);
            gpaBuilder.AddAttribute(4, "Value", EditorDataItem.GPA);
            gpaBuilder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<double>(this, value => EditorDataItem.GPA = value));
            gpaBuilder.CloseComponent();
        });
        builder.CloseElement();

        builder.OpenElement(108, "div");
        builder.AddAttribute(109, "class", "row");
        AddEditorField(builder, 110, quarterColumn, "Telephone", DataDictionary.Telephone,
            TextInput<AvInputText>("Telephone", "form-control ltrtext", IsRequired("Telephone"), 11, EditorDataItem.Telephone, value => EditorDataItem.Telephone = value, () => EditorDataItem.Telephone));
        // The three enum dropdowns write their value into EditorDataItem from both the DataBound
        // and the SelectedValueChanged callbacks, and each shows its own validation message.
        AddEditorField(builder, 111, quarterColumn, "Gender", DataDictionary.Gender, genderBuilder =>
        {
            genderBuilder.OpenComponent<AvEnumDropdown<GenderEnum, byte>>(0);
            genderBuilder.AddAttribute(1, "RemoveValue", (byte)0);
            genderBuilder.AddAttribute(2, "DataBound", EventCallback.Factory.Create<GenderEnum>(this, e => EditorDataItem.Gender = e));
            genderBuilder.AddAttribute(3, "SelectedValue", EditorDataItem.Gender);
            genderBuilder.AddAttribute(4, "SelectedValueChanged", EventCallback.Factory.Create<GenderEnum>(this, value => EditorDataItem.Gender = value));
            genderBuilder.CloseComponent();
            AddValidationMessage(genderBuilder, 5, () => EditorDataItem.Gender);
        });
        AddEditorField(builder, 112, quarterColumn, "ICDLLevel", DataDictionary.ICDLLevel, icdlBuilder =>
        {
            icdlBuilder.OpenComponent<AvEnumDropdown<ICDLLevelEnum, byte>>(0);
            icdlBuilder.AddAttribute(1, "RemoveValue", (byte)0);
            icdlBuilder.AddAttribute(2, "DataBound", EventCallback.Factory.Create<ICDLLevelEnum>(this, e => EditorDataItem.ICDLLevel = e));
            icdlBuilder.AddAttribute(3, "SelectedValue", EditorDataItem.ICDLLevel);
            icdlBuilder.AddAttribute(4, "SelectedValueChanged", EventCallback.Factory.Create<ICDLLevelEnum>(this, value => EditorDataItem.ICDLLevel = value));
            icdlBuilder.CloseComponent();
            AddValidationMessage(icdlBuilder, 5, () => EditorDataItem.ICDLLevel);
        });
        AddEditorField(builder, 113, quarterColumn, "EnglishLanguageLevel", DataDictionary.EnglishLanguageLevel, englishBuilder =>
        {
            englishBuilder.OpenComponent<AvEnumDropdown<EnglishLanguageLevelEnum, byte>>(0);
            englishBuilder.AddAttribute(1, "RemoveValue", (byte)0);
            englishBuilder.AddAttribute(2, "DataBound", EventCallback.Factory.Create<EnglishLanguageLevelEnum>(this, e => EditorDataItem.EnglishLanguageLevel = e));
            englishBuilder.AddAttribute(3, "SelectedValue", EditorDataItem.EnglishLanguageLevel);
            englishBuilder.AddAttribute(4, "SelectedValueChanged", EventCallback.Factory.Create<EnglishLanguageLevelEnum>(this, value => EditorDataItem.EnglishLanguageLevel = value));
            englishBuilder.CloseComponent();
            AddValidationMessage(englishBuilder, 5, () => EditorDataItem.EnglishLanguageLevel);
        });
        builder.CloseElement();

        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "row");
        AddEditorField(builder, 116, "col-12", "OtherSpecializedSoftware", DataDictionary.OtherSpecializedSoftware,
            TextInput<AvInputTextArea>("OtherSpecializedSoftware", null, false, 3000, EditorDataItem.OtherSpecializedSoftware, value => EditorDataItem.OtherSpecializedSoftware = value, () => EditorDataItem.OtherSpecializedSoftware));
        builder.CloseElement();

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "row");
        AddEditorField(builder, 119, "col-12", "Address", DataDictionary.Address,
            TextInput<AvInputTextArea>("Address", null, IsRequired("Address"), 128, EditorDataItem.Address, value => EditorDataItem.Address = value, () => EditorDataItem.Address));
        builder.CloseElement();

        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "box-command");
        // The save button is disabled while no unit is chosen, or when remainingInternCount is
        // exactly zero. A negative count leaves the button enabled, but HandleSubmit still rejects
        // it. The two branches use different sequence numbers, so the diffing treats them as
        // separate components.
        if (disableSaveButton)
        {
            builder.OpenComponent<AvSaveButton>(122);
            builder.AddAttribute(123, "SaveMode", FormMode);
            builder.AddAttribute(124, "Disabled", true);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<AvSaveButton>(125);
            builder.AddAttribute(126, "SaveMode", FormMode);
            builder.AddAttribute(127, "Disabled", remainingInternCount == 0);
            builder.CloseComponent();
        }
        builder.OpenComponent<AvCancelButton>(128);
        // Cancel switches to None, which drops EditorDataItem and shows DataItem read-only if it
        // is set.
        builder.AddAttribute(129, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ChangeMode(FormEditorModeEnum.None)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Asks DataAnnotationExtension about the named property of EditorDataItem, so the string
    /// passed in must match a model property name.
    /// </summary>
    private bool IsRequired(string propertyName) => DataAnnotationExtension.GetRequiredFrom(EditorDataItem, propertyName);

    /// <summary>
    /// a labeled read-only value inside a column
    /// </summary>
    private static void AddDetailField(RenderTreeBuilder builder, int sequence, string columnClass, string? labelFor, string label, string valueClass, object? value)
    {
        // The region lets the numbering inside restart at 0 for each call; the caller's sequence
        // must be unique within its own block.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        if (labelFor != null)
            builder.AddAttribute(5, "for", labelFor);
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", valueClass);
        builder.AddContent(9, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// a labeled input inside a column
    /// </summary>
    private static void AddEditorField(RenderTreeBuilder builder, int sequence, string columnClass, string labelFor, string label, RenderFragment input)
    {
        // The label comes first, then the input fragment as content in the same mb-3 wrapper;
        // labelFor is always written here.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mb-3");
        builder.OpenElement(4, "label");
        builder.AddAttribute(5, "for", labelFor);
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.AddContent(7, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds a plain option element for an ItemTemplate. The value attribute gets the Guid and the
    /// selected attribute the flag.
    /// </summary>
    private static void AddOption(RenderTreeBuilder builder, Guid value, bool selected, string text)
    {
        builder.OpenElement(0, "option");
        builder.AddAttribute(1, "value", value);
        builder.AddAttribute(2, "selected", selected);
        builder.AddContent(3, text);
        builder.CloseElement();
    }

    /// <summary>
    /// ValidationMessage&lt;TValue&gt; finds its field in the cascaded EditContext through the
    /// expression. The region keeps the inner numbering apart from the caller's.
    /// </summary>
    private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-control-validation");
        builder.OpenComponent<ValidationMessage<TValue>>(2);
        builder.AddAttribute(3, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The value is captured when the fragment is built. setValue writes to the model through an
    /// EventCallback whose receiver is this component, so the form re-renders after each change.
    /// cssClass is added only when not null, so the input's own default class applies otherwise.
    /// </summary>
    private RenderFragment TextInput<TInput>(string id, string? cssClass, bool isRequired, int maxLength, string value, Action<string> setValue, Expression<Func<string>> field)
        where TInput : IComponent => builder =>
    {
        builder.OpenComponent<TInput>(0);
        builder.AddAttribute(1, "Id", id);
        if (cssClass != null)
            builder.AddAttribute(2, "CssClass", cssClass);
        builder.AddAttribute(3, "IsRequired", isRequired);
        builder.AddAttribute(4, "MaxLength", maxLength);
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
        AddValidationMessage(builder, 7, field);
    };

    /// <summary>
    /// A null isRequired or maxLength leaves that attribute out, so the input's own default
    /// applies, and the validation message is added only when a field expression is given. The CSS
    /// class is always the left-to-right form-control.
    /// </summary>
    private RenderFragment IntInput(string id, bool? isRequired, byte? maxLength, int value, Action<int> setValue, Expression<Func<int>>? field = null) => builder =>
    {
        builder.OpenComponent<AvInputNumber<int>>(0);
        builder.AddAttribute(1, "Id", id);
        if (isRequired.HasValue)
            builder.AddAttribute(2, "IsRequired", isRequired.Value);
        if (maxLength.HasValue)
            builder.AddAttribute(3, "MaxLength", maxLength.Value);
        builder.AddAttribute(4, "CssClass", "form-control ltrtext");
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
        builder.CloseComponent();
        if (field != null)
            AddValidationMessage(builder, 7, field);
    };

    #endregion render

}
