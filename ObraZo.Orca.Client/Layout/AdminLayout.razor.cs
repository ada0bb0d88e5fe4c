/*
 * Builds the admin area's page frame: a side menu in a left grid column and the routed page body
 * on the right, with a stylesheet link and three tray shortcut buttons. After each render,
 * OnAfterRenderAsync reads the signed-in user's role claims and sets one boolean per menu group,
 * and it sends unauthenticated users to an error page. BuildRenderTree calls BuildMenuItems on
 * every render, so the menu is rebuilt from the current flag values each time. The small static
 * helpers return RenderFragment delegates that are nested to describe the menu, and Sequence lays
 * sibling fragments out in order.
 */
using System.Security.Claims;
using ObraZo.Orca.Client.Services;
using ObraZo.Orca.Client.Services.AuthProviders;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Common.Utility;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.SideMenu;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Layout;

/// <summary>
/// Renders inside OrcaBaseLayout while also inheriting from it, so the base's members such as Body,
/// LoggedInPersonalName and GetLoggedInAvatarUrl are available here.
/// </summary>
[Layout(typeof(OrcaBaseLayout))]
public class AdminLayout : OrcaBaseLayout
{
    /// <summary>
    /// Starts empty, so the first render passes an empty string to GetThumbnailUrl until
    /// OnAfterRenderAsync has fetched the real avatar.
    /// </summary>
    private string portalUserAvatarUrl = "";
    /// <summary>
    /// The group flags all default to false, so every flag-gated menu group is hidden on the first
    /// render. The code only ever sets them to true, so once set a flag stays on for the life of
    /// the component.
    /// </summary>
    private bool WorkOrdersGroupAccess;
    private bool WritesGroupAccess;
    private bool CompanyItemsGroupAccess;
    private bool PortalItemsGroupAccess;
    private bool GalleryGroupAccess;
    private bool CommentsGroupAccess;
    private bool UsersGroupAccess;
    private bool CommonDataGroupAccess;
    private bool OfficeFieldAndUnitGroupAccess;
    private bool UniversityGroupAccess;
    private bool DevelopmentManagerGroupAccess;
    
    [Inject]
    public NavigationManager NavigationManager { get; set; } = default!;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // Awaits the base layout's authentication state task and takes its principal, whose role
        // claims drive the flags below.
        var authState = await authenticationState;
        var user = authState.User;
        if (!user.Identity!.IsAuthenticated)
        {
            // Only navigates; the flags stay false, and the StateHasChanged call further down is
            // inside the else branch, so it does not run here.
            NavigationManager.NavigateTo("/error/401", forceLoad: false, replace: false);
        }
        else {

            portalUserAvatarUrl = await GetLoggedInAvatarUrl();
            
            // Materialized once because it is scanned by up to ten separate Any checks below.
            var userRoleClaims = user.Claims.Where(x => x.Type == ClaimTypes.Role)
                .ToList();
            
            // Holders of these two role values get nine group flags set in one step.
            // DevelopmentManagerGroupAccess and OfficeFieldAndUnitGroupAccess are set only in the
            // else branch, so they stay false for these users.
            if (userRoleClaims.Any(x => x.Value == "AryaVandidad" || x.Value == "Administrator"))
            {
                WorkOrdersGroupAccess = true;
                WritesGroupAccess = true;
                PortalItemsGroupAccess = true;
                CompanyItemsGroupAccess = true;
                GalleryGroupAccess = true;
                CommentsGroupAccess = true;
                UsersGroupAccess = true;
                CommonDataGroupAccess = true;
                UniversityGroupAccess = true;
            }
            else
            {
                if (userRoleClaims.Any(x => x.Value == "ProfileWorkOrderRole"))
                {
                    WorkOrdersGroupAccess = true;
                }

                // A match on any one of these seven role values is enough to show the Writes
                // group. Inside the group, each link is still filtered by its own role in
                // BuildMenuItems.
                if (userRoleClaims.Any(x => x.Value == "ArticleRole" ||
                                            x.Value == "TermsRole" ||
                                            x.Value == "FAQRole" ||
                                            x.Value == "CompanyServicesRole" ||
                                            x.Value == "KnowledgeBaseRole" ||
                                            x.Value == "NewsRole" ||
                                            x.Value == "PortalLinkRole"))
                {
                    WritesGroupAccess = true;
                }

                if (userRoleClaims.Any(x => x.Value == "AboutUsRole" ||
                                            x.Value == "BoardDirectorRole" ||
                                            x.Value == "OrganizationChartRole" ||
                                            x.Value == "StockHolderRole"))
                {
                    PortalItemsGroupAccess = true;
                }

                if (userRoleClaims.Any(x => x.Value == "PhotoGalleryRole" ||
                                            x.Value == "VideoGelleryRole" ||
                                            x.Value == "SlideShowRole"))
                {
                    GalleryGroupAccess = true;
                }

                if (userRoleClaims.Any(x => x.Value == "GuestMessageRole" ||
                                            x.Value == "FreeCommentRole"))
                {
                    CommentsGroupAccess = true;
                }

                if (userRoleClaims.Any(x => x.Value == "UserManagement"))
                {
                    UsersGroupAccess = true;
                }

                if (userRoleClaims.Any(x => x.Value == "CategoryRole" ||
                                            x.Value == "BlockedWordsRole" ||
                                            x.Value == "BlockedIPsRole" ||
                                            x.Value == "DocumentManagerRole"))
                {
                    CommonDataGroupAccess = true;
                }
                if (userRoleClaims.Any(x => x.Value == "DevelopmentManagerRole"))
                {
                    DevelopmentManagerGroupAccess = true;
                }
                 if (userRoleClaims.Any(x => x.Value == "UniversityRelationRole"))
                {
                    UniversityGroupAccess = true;
                }
                // This check and the next both set the same flag, so either OfficeFieldRole or
                // OfficeUnitRole opens the shared group.
                if (userRoleClaims.Any(x => x.Value == "OfficeFieldRole"))
                {
                    OfficeFieldAndUnitGroupAccess = true;
                }
                if (userRoleClaims.Any(x => x.Value == "OfficeUnitRole"))
                {
                    OfficeFieldAndUnitGroupAccess = true;
                }

            }

            // The first render used the default flags and the empty avatar, so one extra render is
            // requested to show the new values. It is limited to the first render because
            // OnAfterRenderAsync runs again after every render, and calling StateHasChanged each
            // time would keep re-rendering without end.
            if (firstRender)
            {
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// The sequence numbers are fixed literals so the renderer can match elements between renders.
    /// The grid classes split 12 columns between the menu and the body: 4+8 at md, 3+9 at lg and
    /// 2+10 at xl, and both take full width at sm.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link href=\"css/obrazo.accomenu.min.css\" rel=\"stylesheet\">\r\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container-fluid");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-sm-12 col-md-4 col-lg-3 col-xl-2 px-0");
        builder.OpenComponent<AvSimpleSideMenu>(7);
        builder.AddAttribute(8, "DashboardUrl", "/admin");
        // Reads the field on each render, so the thumbnail changes once OnAfterRenderAsync has set
        // the avatar and the page has re-rendered.
        builder.AddAttribute(9, "AvatarUrl", WebAssistant.GetThumbnailUrl(portalUserAvatarUrl));
        builder.AddAttribute(10, "FirstName", LoggedInPersonalName);
        // The method group is cast so that it is passed as a RenderFragment the side menu can
        // render.
        builder.AddAttribute(11, "TrayHotMenuTemplate", (RenderFragment)BuildTrayHotMenu);
        // Called on each render so the groups' Visible values reflect the current flags rather
        // than those of the first render.
        builder.AddAttribute(12, "MenuItemsTemplate", BuildMenuItems());
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-sm-12 col-md-8 col-lg-9 col-xl-10 px-2");
        // The routed page content goes in the right-hand column.
        builder.AddContent(15, Body);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildTrayHotMenu(RenderTreeBuilder builder)
    {
        // Wraps the three shortcut buttons (account, profile, notifications) in a single list item
        // with a small margin.
        builder.OpenElement(0, "li");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "m-1");
        builder.AddContent(3, TrayButton("bi-key", "/admin/account"));
        builder.AddContent(4, TrayButton("bi-person-circle", "/admin/profile"));
        builder.AddContent(5, TrayButton("bi-bell", "/admin/notifications"));
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// A link shows only when two gates pass: the MenuGroup's Visible flag from OnAfterRenderAsync,
    /// and the AuthorizeView built by RoleView, which shows its content when the user is in any one
    /// of the comma-separated roles. Some groups instead sit inside a RoleView and pass Visible as
    /// true, so the role check alone decides them. Two groups share the Id "WorkOrders" and two
    /// share "CommonData". For example, a user holding only OfficeFieldRole gets
    /// OfficeFieldAndUnitGroupAccess, so the first CommonData group shows its Office field link
    /// only, while the second stays hidden because CommonDataGroupAccess is false.
    /// </summary>
    private RenderFragment BuildMenuItems() => Sequence(
        MenuGroup("WorkOrders", DataDictionary.Requests, DevelopmentManagerGroupAccess,
            RoleView("DevelopmentManagerRole",
                NavLink("AdminUniversityRequest", "/admin/university-request", DataDictionary.AdminUniversityRequest))),
        MenuGroup("WorkOrders", DataDictionary.Requests, UniversityGroupAccess,
            RoleView("AryaVandidad,Administrator,UniversityRelationRole",
                NavLink("AdminQuota", "/admin/quota", DataDictionary.Quota)),
            RoleView("UniversityRelationRole",
                NavLink("AdminChangeQuota", "/admin/change-quota", DataDictionary.ChangeQuota))),
        RoleView("OfficeManagerRole,HumanResourcesManagerRole,UniversityRelationRole",
            MenuGroup("WorkOrder", DataDictionary.Internship, true,
                NavLink("InternWorkOrder", "/admin/workorder/intern", DataDictionary.InternCartable),
                NavLink("InternWorkOrder", "/admin/intern-archive", DataDictionary.InternArchive))),
        MenuGroup("Users", DataDictionary.MenuUsers, UsersGroupAccess,
            RoleView("AryaVandidad,Administrator,UserManagement",
                NavLink("Users", "/admin/user", DataDictionary.Users)),
            RoleView("AryaVandidad,Administrator,UserManagement",
                NavLink("RegisterUser", "/admin/user/register", DataDictionary.RegisterUser))),
        MenuGroup("CommonData", DataDictionary.MenuCommonData, OfficeFieldAndUnitGroupAccess,
            RoleView("OfficeFieldRole",
                NavLink("OfficeField", "/admin/office-field", DataDictionary.OfficeField)),
            RoleView("OfficeUnitRole",
                NavLink("OfficeField", "/admin/office-unit", DataDictionary.OfficeUnit))),
        MenuGroup("CommonData", DataDictionary.MenuCommonData, CommonDataGroupAccess,
            RoleView("AryaVandidad,Administrator,CategoryRole",
                NavLink("Category", "/admin/category", DataDictionary.CategoryAdvance)),
            RoleView("AryaVandidad,Administrator,UniversityRelationRole,CategoryRole",
                NavLink("CategorySM", "/admin/category-sm", DataDictionary.CategorySimple)),
            RoleView("AryaVandidad,Administrator,BlockedWordsRole",
                NavLink("BlockedWord", "/admin/blocked-word", DataDictionary.BlockedWord)),
            RoleView("AryaVandidad,Administrator,BlockedIPsRole",
                NavLink("blockip", "/admin/blocked-ip", DataDictionary.BlockIP))),
        MenuGroup("Writes", DataDictionary.MenuWrites, WritesGroupAccess,
            RoleView("ArticleRole", NavLink("Privacy", "/admin/Privacy", DataDictionary.Privacy)),
            RoleView("TermsRole", NavLink("Terms", "/admin/terms", DataDictionary.Terms)),
            RoleView("FAQRole", NavLink("FAQ", "/admin/faq", DataDictionary.FAQ)),
            RoleView("KnowledgeBaseRole", NavLink("KnowledgeBase", "/admin/knowledge-base", DataDictionary.KnowledgeBase)),
            RoleView("PortalLinkRole", NavLink("PortalLink", "/admin/portal-link", DataDictionary.PortalLink))),
        MenuGroup("PortalItems", DataDictionary.MenuPortalItems, PortalItemsGroupAccess,
            RoleView("AboutUsRole", NavLink("AboutUs", "/admin/aboutus", DataDictionary.AboutUs))),
        MenuGroup("Gallery", DataDictionary.MenuGallery, GalleryGroupAccess,
            RoleView("PhotoGalleryRole", NavLink("PhotoGallery", "/admin/photo-gallery", DataDictionary.PhotoGallery)),
            RoleView("VideoGelleryRole", NavLink("VideoGallery", "/admin/video-gallery", DataDictionary.VideoGallery)),
            RoleView("SlideShowRole", NavLink("SlideShow", "/admin/slide-show", DataDictionary.SlideShow))),
        MenuGroup("Comments", DataDictionary.MenuComments, CommentsGroupAccess,
            RoleView("GuestMessageRole", NavLink("GuestMessage", "/admin/guest-message", DataDictionary.GuestMessage)),
            RoleView("FreeCommentRole", NavLink("FreeComment", "/admin/free-comment", DataDictionary.Comment))),
        RoleView("AryaVandidad",
            MenuGroup("Workflow", DataDictionary.Workflow, true,
                NavLink("Process", "/admin/workflow/process", DataDictionary.Process),
                NavLink("ProcessActor", "/admin/workflow/process/actor", DataDictionary.ProcessActor),
                NavLink("ProcessTask", "/admin/workflow/process/task", DataDictionary.ProcessTask))),
        RoleView("AryaVandidad",
            MenuGroup("AryaInfra", DataDictionary.MenuInfrastructure, true,
                NavLink("RoleManager", "/admin/role", DataDictionary.ManegerRole),
                NavLink("EmailLayout", "/admin/emaillayout", DataDictionary.EmailLayout),
                NavLink("EmailTemplate", "/admin/emailtemplate", DataDictionary.EmailTemplate),
                NavLink("SMSTemplate", "/admin/smstemplate", DataDictionary.SMSTemplate),
                NavLink("HostFileExplorer", "/admin/file-explorer/logs", DataDictionary.HostFileExplorer),
                NavLink("HostFileExplorer", "/admin/file-explorer/trash", DataDictionary.TrashFiles))));

    /// <summary>
    /// Returns a deferred fragment, so the icon and URL are captured now and the small secondary
    /// link button is emitted only when the fragment is rendered.
    /// </summary>
    private static RenderFragment TrayButton(string iconCssClass, string navigateUrl) => builder =>
    {
        builder.OpenComponent<AvLinkButton>(0);
        builder.AddAttribute(1, "Theme", (ThemeTypeEnum?)ThemeTypeEnum.Secondary);
        builder.AddAttribute(2, "Size", SizeEnum.Small);
        builder.AddAttribute(3, "IconCssClass", iconCssClass);
        builder.AddAttribute(4, "NavigateUrl", navigateUrl);
        builder.CloseComponent();
    };

    /// <summary>
    /// Passes the visible flag straight through to the group component and joins the child items
    /// with Sequence to form its ChildContent.
    /// </summary>
    private static RenderFragment MenuGroup(string id, string groupName, bool visible, params RenderFragment[] items) => builder =>
    {
        builder.OpenComponent<AvSimpleSideMenuGroup>(0);
        builder.AddAttribute(1, "Id", id);
        builder.AddAttribute(2, "GroupName", groupName);
        builder.AddAttribute(3, "Visible", visible);
        builder.AddAttribute(4, "ChildContent", Sequence(items));
        builder.CloseComponent();
    };

    /// <summary>
    /// AuthorizeView's ChildContent takes the authentication state. The lambda ignores it and
    /// always returns the same content, leaving the role match to the Roles attribute.
    /// </summary>
    private static RenderFragment RoleView(string roles, RenderFragment content) => builder =>
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Roles", roles);
        builder.AddAttribute(2, "ChildContent", (RenderFragment<AuthenticationState>)(_ => content));
        builder.CloseComponent();
    };

    /// <summary>
    /// Emits one side-menu link. The id and title are passed through as given, and title is one of
    /// the DataDictionary strings.
    /// </summary>
    private static RenderFragment NavLink(string id, string url, string title) => builder =>
    {
        builder.OpenComponent<AvSimpleSideMenuNavLink>(0);
        builder.AddAttribute(1, "Id", id);
        builder.AddAttribute(2, "Url", url);
        builder.AddAttribute(3, "Title", title);
        builder.CloseComponent();
    };

    /// <summary>
    /// Each item's sequence number is its array index. The arrays are built in the same order on
    /// every render, so the numbers stay stable for diffing, and an empty array adds no content.
    /// </summary>
    private static RenderFragment Sequence(params RenderFragment[] items) => builder =>
    {
        for (var i = 0; i < items.Length; i++)
        {
            // Each fragment is added as its own content region, so the child fragments' sequence
            // numbers, which start again at 0, do not clash with those of their siblings.
            builder.AddContent(i, items[i]);
        }
    };
}
