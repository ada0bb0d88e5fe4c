/*
 * Drives an FAQ editor form in which the mode (insert, edit or none) decides which item the editor
 * works on. On initialization it loads the languages and the FAQ root categories from the injected
 * services. Mode changes come either from the protected handler or from a parent calling
 * ChangeMode through a component reference. Both paths go through ChangeFormMode, which sets the
 * editor item, redraws the form and notifies the parent. Submit, reset and delete only report back
 * to the parent through callbacks.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Category;
using ObraZo.Orca.ViewModels.General.FAQ;
using ObraZo.Orca.ViewModels.General.Language;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.General.FAQ
{
    public partial class FAQForm
    {
        [Inject]
        private CategoryService CategoryService { get; set; } = null!;

        [Inject]
        private LanguageService LanguageService { get; set; } = null!;

        [Inject]
        private IToastService ToastService { get; set; } = null!;


        [Parameter]
        public FormEditorModeEnum FormMode { get; set; }

        [Parameter]
        public FAQViewModel? DataItem { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<FAQViewModel?> DataItemChanged { get; set; }


        [Parameter]
        public IList<CategoryViewModel> CategoryList { get; set; } = null!;
        [Parameter]
        public ContentPartTypeEnum PartType { get; set; }

        [Parameter]
        public EventCallback<FAQViewModel> OnValidSubmit { get; set; }

        /// <summary>
        /// Stays null until OnInitializedAsync has loaded it.
        /// </summary>
        private IList<LanguageViewModel> LanguageList = null!;

        private FAQViewModel? EditorDataItem { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            LanguageList = await LanguageService.GetAsync();
            // Overwrites the list the parent passed with the FAQ root categories.
            CategoryList = await CategoryService.GetRootCategoriesAsync(CategoryPartTypeEnum.Faq);
        }

        protected async Task ResetDataItem()
        {
            DataItem = null;
            // Raising the change with null lets a parent bound to DataItem clear its own selection
            // too.
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            // The form only clears its selection; the parent receives the id and does the
            // deleting.
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleValidSubmit()
        {
            // Sends the working editor item, not DataItem.
            await OnValidSubmit.InvokeAsync(EditorDataItem);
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
            FormMode = newMode;
            switch (newMode)
            {
                // Insert starts from a new FAQViewModel, Edit from DataItem.Clone(), and None
                // drops the editor item.
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new FAQViewModel();
                    break;
                case FormEditorModeEnum.Edit:
                    EditorDataItem = DataItem.Clone();
                    break;
                case FormEditorModeEnum.None:
                    EditorDataItem = null;
                    break;
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            // The parent is notified only after the form has been asked to redraw.
            await OnModeChanged.InvokeAsync(newMode);
        }
    }
}
