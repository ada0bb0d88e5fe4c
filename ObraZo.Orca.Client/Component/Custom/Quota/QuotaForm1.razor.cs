/*
 * Holds the logic behind a quota editor form component. The parent drives the mode through
 * ChangeMode, and user actions go through HandleChangeMode; both pass into ChangeFormMode. That
 * method prepares EditorDataItem and editContext, loads lookup lists in Edit mode, and then raises
 * OnModeChanged. Submitting validates editContext and passes EditorDataItem to OnValidSubmit.
 * Reset and delete clear QuoteDataItem and notify the parent.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.Quota;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.Custom.ChangeQuotaRequest;

namespace ObraZo.Orca.Client.Component.Custom.Quota;

public partial class QuotaForm1
{
	#region injections

	[Inject]
	private IToastService ToastService { get; set; }

	[Inject]
	private CategoryService CategoryService { get; set; }

	#endregion injections

	#region Parameters

	[Parameter]
	public FormEditorModeEnum FormMode { get; set; }

	[Parameter]
	public QuotaViewModel QuoteDataItem { get; set; }

	[Parameter]
	public ChangeQuotaRequestViewModel ChangeRequestDataItem { get; set; }

	[Parameter]
	public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

	[Parameter]
	public EventCallback<Guid> OnItemEdit { get; set; }

	[Parameter]
	public EventCallback<Guid> OnItemDeleting { get; set; }

	[Parameter]
	public EventCallback<QuotaViewModel> DataItemChanged { get; set; }

	[Parameter]
	public EventCallback<QuotaViewModel> OnValidSubmit { get; set; }

	[Parameter]
	public QuotaStatusEnum SelectedQuota { get; set; }

	[Parameter]
	public IList<CategoryViewModel> OfficeList { get; set; }

	[Parameter]
	public EventCallback<Guid> OnOpenChangeQuotaRequestModal { get; set; }

	[Parameter]
	public bool IsChangeRequested { get; set; }

	#endregion Parameters

	#region private members

	/// <summary>
	/// Only Insert and Edit create an edit context. After None, the previous context stays in place
	/// while EditorDataItem is null, so HandleSubmit relies on one of those modes having run first.
	/// </summary>
	private EditContext editContext { get; set; }
	private QuotaViewModel EditorDataItem { get; set; }

	#endregion private members

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();
	}

	protected async Task ResetDataItem()
	{
		QuoteDataItem = null;
		// Passes null to the parent so it drops its copy of the selected quota as well.
		await DataItemChanged.InvokeAsync(QuoteDataItem);
	}

	protected async Task DeleteData(Guid selectedId)
	{
		QuoteDataItem = null;
		await OnItemDeleting.InvokeAsync(selectedId);
	}

	protected async Task HandleSubmit()
	{
		// Validation runs against the clone or new item held by editContext, not against
		// QuoteDataItem. On failure the error toast is shown with an empty second argument.
		if (editContext.Validate())
			await OnValidSubmit.InvokeAsync(EditorDataItem);
		else
			ToastService.ShowError(SystemMessages.Message9004, "");
	}

	protected async Task HandleChangeMode(FormEditorModeEnum newMode)
	{
		await ChangeFormMode(newMode);
	}

	public async Task ChangeMode(FormEditorModeEnum newMode)
	{
		await ChangeFormMode(newMode);
	}

	private async Task ChangeFormMode(FormEditorModeEnum newMode)
	{
		// FormMode is a parameter, but it is assigned here. The parent learns of the change only
		// through OnModeChanged at the end.
		FormMode = newMode;

		switch (newMode)
		{
			case FormEditorModeEnum.None:
				EditorDataItem = null;
				break;

			case FormEditorModeEnum.Insert:
				EditorDataItem = new QuotaViewModel();
				editContext = new(EditorDataItem);
				// Insert drops any change request held from an earlier item.
				ChangeRequestDataItem = null;
				break;

			case FormEditorModeEnum.Edit:
				// Clone so edits stay off the shown QuoteDataItem; Cancel returns to None without
				// touching the original. Assumes QuoteDataItem is set before entering Edit,
				// otherwise this throws.
				EditorDataItem = QuoteDataItem.Clone();
				editContext = new(EditorDataItem);
				// Edit overwrites the OfficeList parameter with freshly loaded root offices. The
				// field-of-study list is then loaded for the clone's current office.
				OfficeList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Office);
				fieldOfStudies = await CategoryService.GetSubCategoriesByPartTypeAsync(EditorDataItem.OfficeId, CategoryItemPartTypeEnum.FieldOfStudy);
				break;
		}

		// This fires after every branch, and in Edit only after both lookups have finished.
		await OnModeChanged.InvokeAsync(newMode);
	}

	#region Handle Events

	protected async Task HandleOfficeChanged(Guid e)
	{
		EditorDataItem.OfficeId = e;
		// Changing office refreshes the field-of-study list and clears the previously chosen
		// FieldOfStudyId on the item.
		EditorDataItem.FieldOfStudyId = default;
		fieldOfStudies = await CategoryService.GetSubCategoriesByPartTypeAsync(e, CategoryItemPartTypeEnum.FieldOfStudy);
	}

	protected void HandleStudyFieldChanged(Guid e)
	{
		EditorDataItem.FieldOfStudyId = e;
	}

	#endregion Handle Events

	/// <summary>
	/// Starts empty and is filled only in Edit mode or when the office changes.
	/// </summary>
	private IList<CategoryViewModel> fieldOfStudies = new List<CategoryViewModel>();

	protected async Task HandleOpenChangeQuotaRequestModal()
	{
		// Reads QuoteDataItem.Id, so this needs a selected quota. After ResetDataItem or
		// DeleteData it is null.
		await OnOpenChangeQuotaRequestModal.InvokeAsync(QuoteDataItem.Id);
	}

	private string cssBadge;

	/// <summary>
	/// Maps a status to Bootstrap badge classes, for example Approve gives "badge rounded-pill
	/// text-bg-success". Any other status returns the last stored value, which is null if nothing
	/// has been mapped yet.
	/// </summary>
	private string SetCssBadgeWithQuotaStatus(QuotaStatusEnum status)
	{
		return status switch
		{
			QuotaStatusEnum.DontChecked => cssBadge = "badge rounded-pill text-bg-warning",
			QuotaStatusEnum.Approve => cssBadge = "badge rounded-pill text-bg-success",
			QuotaStatusEnum.Reject => cssBadge = "badge rounded-pill text-bg-danger",
			_ => cssBadge,
		};
	}
}
