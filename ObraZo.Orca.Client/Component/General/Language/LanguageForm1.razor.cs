using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.General.Language;
using Microsoft.AspNetCore.Components;
using System.Text.Json;

namespace ObraZo.Orca.Client.Component.General.Language
{
    public partial class LanguageForm1
    {
        [Parameter]
        public LanguageViewModel DataItem { get; set; } = null!;

        [Parameter]
        public LanguageViewModel EditorDataItem { get; set; } = null!;

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<LanguageViewModel> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<LanguageViewModel> OnValidSubmit { get; set; }


        protected async Task ResetDataItem()
        {
            // A null DataItem hides the form once EditorDataItem is also null; the parent learns
            // this through DataItemChanged.
            this.DataItem = null!;
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null!;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleValidSubmit()
        {
            // The returned task is awaited, so the parent's submit handling is observed.
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// ChangeMode lets the parent switch modes from outside.
        /// </summary>
        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// The mode is stored before the editor item is set and the parent is told last, so
        /// OnModeChanged sees the final state. View drops the editor item, Insert starts from a
        /// blank model, and Update edits a copy of the shown DataItem, so typed changes leave
        /// it untouched.
        /// </summary>
        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            FormMode = newMode;

            switch (newMode)
            {
                case FormEditorModeEnum.View:
                    EditorDataItem = null!;
                    break;

                case FormEditorModeEnum.Insert:
                    EditorDataItem = new LanguageViewModel();
                    break;

                case FormEditorModeEnum.Edit:
                    EditorDataItem = JsonSerializer.Deserialize<LanguageViewModel>(JsonSerializer.Serialize(DataItem))!;
                    break;
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            await OnModeChanged.InvokeAsync(newMode);
        }
    }
}
