/*
 * Layout that switches the page to right-to-left by asking the injected LayoutManager to apply
 * RTL.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.Client.Component.Core.Html;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.Client.Infrastructure.Schema.Manager;

namespace ObraZo.Orca.Client.Layout
{
    public partial class RtlLayout : LayoutComponentBase
    {
        [Inject] public LayoutManager LayoutManager { get; set; } = default!;
        [Inject] public HtmlHeader HtmlHeader { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Runs once per layout instance, only after the base initialization has completed.
            await LayoutManager.SetRtl();
        }
    }
}
