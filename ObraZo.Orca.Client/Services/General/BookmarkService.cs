/*
 * Wraps bookmark calls on the "bookmarks" resource. Each method forwards to a generic base-class
 * helper with the view model type filled in and an empty or fixed relative path.
 */
using ObraZo.Orca.Client.Infrastructure;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.ViewModels.General.Bookmark;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Services.General;

public class BookmarkService : BaseService
{
    public BookmarkService(HttpClient client, NavigationManager navigationManager, WebAppSetting webAppSetting, IToastService ToastService)
        : base(client, navigationManager, webAppSetting, ToastService) { }

    protected override string GetApiUrl() => "bookmarks";
    public async Task<List<BookmarkInfoViewModel>> GetAsync() => await GetAsync<List<BookmarkInfoViewModel>>("");

    /// <summary>
    /// Passes false as the final flag, while EditAsync passes true; the other services here pass
    /// true for their inserts and deletes.
    /// </summary>
    public async Task<BookmarkViewModel> InsertAsync(BookmarkViewModel viewModel) => await PostAsync<BookmarkViewModel, BookmarkViewModel>(viewModel, "", false);

    public async Task<BookmarkViewModel> EditAsync(BookmarkViewModel viewModel) => await PutAsync<BookmarkViewModel, BookmarkViewModel>(viewModel, true);

    public async Task<bool> DeleteAsync(Guid Id) => await DeleteByIdAsync(Id, "", false);

    public async Task<BookmarkViewModel> GetByIdAsync(Guid Id) => await GetByIdAsync<BookmarkViewModel>(Id);

    public async Task<BookmarkViewModel> GetBySourceIdAsync(Guid sourceId)
    {
        // Builds a relative path such as "check/{guid}" from the source id rather than going
        // through the by-id helper.
        var url = $"check/{sourceId}";
        return await GetAsync<BookmarkViewModel>(url);
    }
}
