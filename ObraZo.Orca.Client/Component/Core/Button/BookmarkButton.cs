/*
 * Toggles a bookmark for the item given by SourceId and PartType through BookmarkService and shows
 * the state as a filled or outlined star on an AvButton. Initialization applies the skin's default
 * theme when the parent gave none and compacts the button in icon-only mode. It then looks up any
 * existing bookmark before choosing the icon. Each click looks the bookmark up again, then deletes
 * or inserts it, shows a toast, updates the icon and reports the new state through
 * OnBookmarkChanged.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.ViewModels.General.Bookmark;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Button;
public class BookmarkButton : ComponentBase
{
    #region Parameter
    [Parameter]
    public bool Visible { get; set; } = true;

    [Parameter]
    public string Name { get; set; }

    [Parameter]
    public ThemeTypeEnum Theme
    {
        get { return theme; }
        set
        {
            theme = value;
            themeSet = true;
        }
    }

    #region Fields
    /// <summary>
    /// Set by the Theme setter, so OnInitializedAsync applies the default theme only when the
    /// parent did not pass one.
    /// </summary>
    private bool themeSet;
    private ThemeTypeEnum theme;
    #endregion Fields

    [Parameter]
    public SizeEnum Size { get; set; }

    [Parameter]
    public bool FullWidth { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool IconOnly { get; set; }

    [Parameter]
    public EventCallback<EventArgs> OnClick { get; set; }

    [Parameter]
    public BookmarkPartTypeEnum PartType { get; set; }

    [Parameter]
    public Guid SourceId { get; set; }


    [Parameter]
    public EventCallback<bool> OnBookmarkChanged { get; set; }

    #endregion Parameter


    #region Fields

    private string text = Buttons.Bookmark;
    private string iconCssClass = "bi-bookmark-star";

    #endregion Fields

    #region Injects
    [Inject]
    private BookmarkService BookmarkService { get; set; }

    [Inject]
    private IToastService ToastService { get; set; }
    #endregion Injects

    #region Methods

    #region Bookmark
    protected override async Task OnInitializedAsync()
    {
        if (!themeSet)
        {
            Theme = SkinHelper.GetEditButtonDefaultThemeType();
        }

        // Icon-only mode drops the text and forces small, non-full-width sizing once at
        // initialization. Size and FullWidth are parameters, so a later parent render that passes
        // them sets them again, while text stays empty.
        if (IconOnly)
        {
            Size = SizeEnum.Small;
            text = "";
            FullWidth = false;
        }

        // The lookup must finish before SetUIStatus, since the icon depends on
        // currentBookmarkStatus.
        await CheckBookmark();
        SetUIStatus();
    }


    protected void SetUIStatus()
    {
        iconCssClass = currentBookmarkStatus ? "bi-bookmark-star-fill" : "bi-bookmark-star";
    }

    /// <summary>
    /// Holds the last fetched bookmark or the one just inserted; bookmarkId is refreshed only when
    /// a lookup finds a bookmark.
    /// </summary>
    BookmarkViewModel ViewModel;
    Guid bookmarkId;
    private bool currentBookmarkStatus;

    protected async Task CheckBookmark()
    {
        ViewModel = await BookmarkService.GetBySourceIdAsync(SourceId);

        if (ViewModel != null)
        {
            bookmarkId = ViewModel.Id;
        }
        // Bookmarked means the lookup returned a record; a null result means none exists for
        // SourceId.
        currentBookmarkStatus = ViewModel == null ? false : true;

    }

    protected async Task HandleClick()
    {
        // Re-reading first makes the toggle act on the stored state rather than the cached flag,
        // and refreshes bookmarkId for the delete below.
        await CheckBookmark();

        if (currentBookmarkStatus)
        {
            await BookmarkService.DeleteAsync(bookmarkId);
            // The flag flips only after the await completes, so an exception from the service
            // leaves the status, icon and toast untouched.
            currentBookmarkStatus = !currentBookmarkStatus;
            ToastService.ShowInfo(SystemMessages.Message2018);
        }
        else
        {

            // The inserted model carries only PartType and SourceId; its Id is not copied to
            // bookmarkId here, and the next click's lookup supplies it.
            ViewModel = new BookmarkViewModel
            {
                PartType = PartType,
                SourceId = SourceId
            };
            await BookmarkService.InsertAsync(ViewModel);
            currentBookmarkStatus = !currentBookmarkStatus;
            ToastService.ShowInfo(SystemMessages.Message2017);
        }

        SetUIStatus();

        // Receives true after an insert and false after a delete.
        await OnBookmarkChanged.InvokeAsync(currentBookmarkStatus);
    }

    #endregion Bookmark
    #endregion Methods

    #region Ui
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<AvButton>(0);
        __builder.AddAttribute(1, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(text));
        __builder.AddAttribute(2, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ObraZo.Orca.UI.Common.Skin.ButtonTypeEnum>(ObraZo.Orca.UI.Common.Skin.ButtonTypeEnum.Button));
        __builder.AddAttribute(3, "Theme", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ObraZo.Orca.UI.Common.Skin.ThemeTypeEnum?>(Theme));
        __builder.AddAttribute(4, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ObraZo.Orca.UI.Common.Skin.SizeEnum>(Size));
        __builder.AddAttribute(5, "FullWidth", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(FullWidth));
        __builder.AddAttribute(6, "IconCssClass", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(iconCssClass));
        __builder.AddAttribute(7, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Disabled));
        __builder.AddAttribute(8, "Visible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Visible));
        __builder.AddAttribute(9, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.EventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, HandleClick)));
        __builder.CloseComponent();
    }
    #endregion Ui
}
