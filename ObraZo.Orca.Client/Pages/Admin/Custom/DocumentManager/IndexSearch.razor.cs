/*
 * Admin archive page that fetches a paginated document list from DocumentManagerService, filtered
 * by the selected category and a title query. Both the filter action and the category callback
 * lead to one fetch method, which replaces the shown list.
 */
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.Client.Services.Custom;
using ObraZo.Orca.Helpers.DTO;
using ObraZo.Orca.Helpers.Enum.Custom;
using ObraZo.Orca.ViewModels.Custom.DocumentManager;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Pages.Admin.Custom.DocumentManager;

[Route("/admin/document-manager/archive")]
public partial class IndexSearch : AdminPage
{
	private List<DocumentManagerViewModel> documentManagerViewModel;
	private DocumentManagerEnum DocumentManagerEnum;
	Pagination pagination = new();
	[Inject] public DocumentManagerService DocumentManagerService { get; set; }

	/// <summary>
	/// Nothing is loaded here, so the list stays null until a filter or category callback runs.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{		
		await base.OnInitializedAsync();
		
	}
	string TitleQuery = "";
	protected async Task FilterData()
	{
		await GetData();
	}
	protected async Task DocumentDataBound(DocumentManagerEnum e)
	{
		// The category is stored before fetching so that later title filters reuse it.
		DocumentManagerEnum = e;
		await GetData();
	}
	private async Task GetData()
	{
		PaginatedResponse<IList<DocumentManagerViewModel>> list = new ();
		list = await DocumentManagerService.GetPaginatedAsync(pagination, DocumentManagerEnum, TitleQuery);
		// A null payload leaves the previously shown list in place.
		if (list.Data != null)
		{
			documentManagerViewModel = (List<DocumentManagerViewModel>)list.Data;
		}
	}
}
