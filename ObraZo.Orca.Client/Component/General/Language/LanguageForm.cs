/*
 * Modal form bound to a LanguageViewModel. It routes its DataItemChanged callback to a handler
 * that replaces the edited item with the one it receives. When default data is requested, it
 * starts from a fresh, empty LanguageViewModel before deferring to the base modal.
 */
using System;
using System.Threading.Tasks;
using ObraZo.Orca.Client.Infrastructure.Interfaces.Site;
using Microsoft.AspNetCore.Components;
using ObraZo.Orca.ViewModels.General.Language;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Client.Infrastructure.PageBase;

namespace ObraZo.Orca.Client.Component.General.Language
{
    public partial class LanguageForm: FormBaseModal<LanguageForm, LanguageViewModel>
    {
        [Inject] public LanguageService LanguageService { get; set; } = default!;

        protected override void OnInitialized()
        {
            // Set before the base initialization runs.
            DataItemChanged = OnDataItemChanged;
            base.OnInitialized();
        }

        protected override async Task SetDefaultData()
        {
            DataItem = new LanguageViewModel();
            await base.SetDefaultData();
        }

        private async Task OnDataItemChanged(LanguageViewModel e)
        {
            DataItem = e;
            await Task.CompletedTask;
        }


    }
}
