/*
 * Admin layout whose code-behind only injects the HtmlHeader service and declares the IsLayoutMode
 * parameter.
 */
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Component.Core.Html;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Popup;
using ObraZo.Orca.Helpers.General.Caching;
using ObraZo.Orca.Client.Infrastructure.Schema;
using ObraZo.Orca.Client.Infrastructure.Schema.Manager;
using Microsoft.Extensions.Localization;
using ObraZo.Orca.Client.Infrastructure.Defintion.CtrlTree;
using ObraZo.Orca.Client.Infrastructure.Router.Manager;

namespace ObraZo.Orca.Client.Layout
{
    public partial class AdminLayout : LayoutComponentBase
    {
        [Inject] public HtmlHeader HtmlHeader { get; set; } = default!;

        /// <summary>
        /// آیا مدود استفاده از کامپوننت
        /// آیا قالب مدیریت نمایش داده شود یا خیر
        /// </summary>
        [Parameter] public bool IsLayoutMode { get; set; } = true;



    }
}
