/*
 * Loads every FAQ once on startup and filters the loaded list in memory for quick search.
 * dataItems holds the full list. filterDataItem holds the current matches and starts as a copy of
 * all items, or null if nothing was loaded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObraZo.Orca.ViewModels.General.FAQ;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.UI.Components.SEO;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Component.General.FAQ;
using System.Linq;

namespace ObraZo.Orca.Client.Pages.Sections.General.FAQ;

public partial class Index : GuestPage
{
	private IList<FAQViewModel> dataItems;
	private List<FAQViewModel> filterDataItem;

	[Inject]
	private FAQService FaqService { get; set; }

	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();
		await GetFAQs();
		filterDataItem = dataItems?.ToList();
	}

	protected void HandleQuickSearch(string e)
	{
		if (dataItems == null)
		{
			return;
		}
		// A null or empty query becomes "". Since Contains("") is true, every item then matches
		// and the full list comes back.
		if (string.IsNullOrEmpty(e))
		{
			e = "";
		}
		filterDataItem = new List<FAQViewModel>();
		// Matching is case-sensitive. Tags is checked only when it is non-empty.
		filterDataItem = dataItems.Where((FAQViewModel x) => x.Body.Contains(e) || x.Title.Contains(e) || (!string.IsNullOrEmpty(x.Tags) && x.Tags.Contains(e))).ToList();
		StateHasChanged();
	}

	private async Task GetFAQs()
	{
		dataItems = await FaqService.GetAsync();
	}
}
