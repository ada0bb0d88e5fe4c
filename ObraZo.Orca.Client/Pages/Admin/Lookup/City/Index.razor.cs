/*
 * Admin page that lists cities one page at a time and lets the user view, add, edit and delete
 * them. Every load goes through GetDataList, which fetches the current pagination page from
 * CityService and keeps the rows and total page count. A successful insert, edit or confirmed
 * delete reloads the list through it. Deleting takes two steps: DeleteItem stores the id and opens
 * the confirmation dialog, and DeleteItemConfirmed then performs the deletion.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Component.Lookup.City;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.UI.Components.Dialog;

using ObraZo.Orca.Helpers.DTO;

using ObraZo.Orca.ViewModels.Lookup.City;
using ObraZo.Orca.UI.Common.EnumDefintion;

using ObraZo.Orca.Client.Services.Lookup;

using ObraZo.Orca.Translation;

using ObraZo.Orca.Client.Infrastructure.Setting;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Layout;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;

namespace ObraZo.Orca.Client.Pages.Admin.Lookup.City;

[Route("/admin/location/city")]
[Roles(true, new[] { "LocationRole" })]
[Layout(typeof(AdminLayout))]
public partial class Index : AdminPage
{
   [Inject] 
   public CityService CityService { get; set; }
   
   [Inject] 
   private WebAppSetting WebAppSetting { get; set; }
   
   private IList<CityViewModel> DataItems { get; set; }
   private CityViewModel SelectedDataItem { get; set; }
   private AvConfirmationDialog DeleteConfirmation;
   private Guid selectedIdToDelete;
   private int CityTotalPages;
   private FormEditorModeEnum formMode;
   private CityForm1 FullForm;
   
   protected override async Task OnInitializedAsync()
   {
      await base.OnInitializedAsync();
      // The first load always starts on page 1, with the page size taken from the general
      // settings.
      pagination.PageNo = 1;
      pagination.PageSize = WebAppSetting.GeneralSettings.DefaultPageSize;
      await GetDataList();
   }

   protected void FormDataItemChanged(CityViewModel e)
   {
      // A null item from the form also clears the list's selected index, so nothing stays
      // highlighted.
      if (e is null)
      {
         selectedIndex = -1;
      }  
      SelectedDataItem = e;
   }

   protected async Task ShowItem(Guid Id)
   {
      SelectedDataItem =await CityService.GetByIdAsync(Id);
   }
   
   protected async Task NewItem()
   {
      await FullForm.ChangeMode(FormEditorModeEnum.Insert);
      selectedIndex = -1;
   }

   protected async Task EditItem(Guid Id)
   {
      SelectedDataItem =await CityService.GetByIdAsync(Id);
      // Re-rendering here lets the form pick up the fetched item before it switches to Edit mode.
      StateHasChanged();
      await FullForm.ChangeMode(FormEditorModeEnum.Edit);
   }
   
   protected async Task DeleteItem(Guid Id)
   {
      selectedIdToDelete = Id;
      await DeleteConfirmation.Show();
   }

   protected async Task CityListPageChanged(int newPageIndex)
   {
      pagination.PageNo = newPageIndex;
      await GetDataList();
   }

   protected async Task Submit(CityViewModel e)
   {
      SelectedDataItem = e;
      // Any mode other than Insert is submitted as an edit. The form returns to None and the list
      // reloads only when the service returns a non-null result.
      if (formMode == FormEditorModeEnum.Insert)
      {
         if (await CityService.InsertAsync(SelectedDataItem) != null)
         {
            await FullForm.ChangeMode(FormEditorModeEnum.None);
            await GetDataList();
         }
      }
      else
      {
         if (await  CityService.EditAsync(SelectedDataItem) != null)
         {
            await FullForm.ChangeMode(FormEditorModeEnum.None);
            await GetDataList();
         }
      }
   }
   
   private async Task DeleteItemConfirmed()
   {
      if (await CityService.DeleteAsync(selectedIdToDelete))
      {
         await GetDataList();
         // If you delete the only row on page 3, that page comes back empty, so PageNo drops to 2
         // and the list reloads. Page 1 is never stepped back.
         if (DataItems?.Count == 0 && pagination.PageNo > 1)
         {
            pagination.PageNo--;
            await GetDataList();
         }
         SelectedDataItem = null;
         selectedIndex = -1;
      }
      // The dialog is hidden whether or not the delete succeeded.
      DeleteConfirmation.Hide();
   }
   
   private async Task GetDataList()
   {
      var response = new PaginatedResponse<IList<CityViewModel>>();
      response =await CityService.GetPaginatedAsync(pagination);
      
      // On a null response, the previous rows and page count stay, but the page still re-renders.
      if (response != null)
      {
         DataItems = response.Data;
         CityTotalPages = response.TotalPages;
      }

      StateHasChanged();
   }
}
