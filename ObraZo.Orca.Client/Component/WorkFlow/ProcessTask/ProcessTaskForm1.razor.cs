/*
 * The form for one process task, which the parent switches between View, Insert and Edit through
 * ChangeMode, or the form's own markup through HandleChangeMode. Every switch out of View fetches
 * the processes and process actors again and rebuilds the actor lookup. In Edit it also reads the
 * part type of the cloned item's process. Submit and delete change no data here: they pass the
 * editor copy or the id to the parent's callbacks.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.WorkFlow.Process;
using ObraZo.Orca.Client.Services.WorkFlow.ProcessActor;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using ObraZo.Orca.ViewModels.WorkFlow.ReportTypes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using ObraZo.Orca.UI.Common;

namespace ObraZo.Orca.Client.Component.WorkFlow.ProcessTask
{
    public partial class ProcessTaskForm1
    {
        /// <summary>
        /// Part type of the process chosen in the editor. It is set on entering Edit and again
        /// whenever the process choice changes.
        /// </summary>
        private ProcessPartTypeEnum selectedProcessPartType;

        /// <summary>
        /// Actor id to title, rebuilt on each switch out of View. Add throws if two loaded actors
        /// share an id.
        /// </summary>
        private Dictionary<Guid, string> ActorDictionary = new Dictionary<Guid, string>();

        #region Injects

        [Inject]
        private ProcessService ProcessService { get; set; }

        [Inject]
        private ProcessActorService ProcessActorService { get; set; }

        [Inject]
        private IToastService ToastService { get; set; }

        #endregion Injects

        #region Parameters

        [Parameter]
        public FormEditorModeEnum FormMode { get; set; } = FormEditorModeEnum.View;

        #region Data

        [Parameter]
        public ProcessTaskViewModel DataItem { get; set; }

        [Parameter]
        public EventCallback<FormEditorModeEnum> OnModeChanged { get; set; }

        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        [Parameter]
        public EventCallback<ProcessTaskViewModel> DataItemChanged { get; set; }

        [Parameter]
        public EventCallback<ProcessTaskViewModel> OnValidSubmit { get; set; }

        /// <summary>
        /// A new empty item in Insert and a clone of DataItem in Edit, so DataItem stays unchanged
        /// until the parent handles OnValidSubmit.
        /// </summary>
        private ProcessTaskViewModel EditorDataItem { get; set; }
        /// <summary>
        /// Loaded only when leaving View; after a return to View they keep the last fetched lists.
        /// </summary>
        private IList<ProcessViewModel> ProcessList { get; set; }
        private IList<ProcessActorViewModel> ProcessActorList { get; set; }

        #endregion Data

        #endregion Parameters

        #region Methods

        protected async Task ResetDataItem()
        {
            DataItem = null;
            // Raising DataItemChanged lets a parent bound to DataItem clear its own copy too.
            await DataItemChanged.InvokeAsync(DataItem);
        }

        protected async Task DeleteData(Guid selectedId)
        {
            DataItem = null;
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        protected async Task HandleValidSubmit()
        {
            // The parent gets the edited copy, not DataItem, and decides whether to save it.
            await OnValidSubmit.InvokeAsync(EditorDataItem);
        }

        protected async Task HandleChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        #endregion Methods

        #region handle event

        private void HandleValidSubmitError()
        {
            ToastService.ShowError(SystemMessages.Message9004);
        }

        protected void HandleProcessPartTypeChanged(Guid e)
        {
            EditorDataItem.ProcessId = e;
            // ProcessList must be loaded, so the form is not in View mode. Single throws unless
            // exactly one process has this id.
            selectedProcessPartType = ProcessList.Single(x => x.Id == e).PartType;
        }

        #endregion handle event

        #region Update Form

        public async Task ChangeMode(FormEditorModeEnum newMode)
        {
            await ChangeFormMode(newMode);
        }

        /// <summary>
        /// In View mode, EditorDataItem is null and the view shows DataItem read-only.
        /// </summary>
        private async Task ChangeFormMode(FormEditorModeEnum newMode)
        {
            FormMode = newMode;

            switch (newMode)
            {
                // الف) وضعیت خالی
                case FormEditorModeEnum.View:
                    EditorDataItem = null;
                    break;

                // ب) افزودن داده جدید
                case FormEditorModeEnum.Insert:
                    EditorDataItem = new ProcessTaskViewModel { };
                    break;

                // ج) ویرایش داده‌ی موجود
                case FormEditorModeEnum.Edit:
                    // DataItem must not be null here.
                    EditorDataItem = DataItem.Clone();
                    break;
            }

            if (FormMode != FormEditorModeEnum.View)
            {
                // The two lists are fetched one after the other, each awaited, on every switch to
                // Insert or Edit.
                ProcessList = await ProcessService.GetAsync();
                ProcessActorList = await ProcessActorService.GetAsync();

                // ActorDictionary
                ActorDictionary = new Dictionary<Guid, string>();
                foreach (var ac in ProcessActorList)
                {
                    ActorDictionary.Add(ac.Id, ac.Title);
                }

                if (FormMode == FormEditorModeEnum.Edit)
                {
                    // The clone's ProcessId must match exactly one loaded process, or Single
                    // throws and the mode switch stops before the redraw.
                    selectedProcessPartType = ProcessList.Single(x => x.Id == EditorDataItem.ProcessId).PartType;
                }
            }

            // Called by the parent through a reference: the parent's re-render passes no changed
            // parameter, so the form redraws itself for the new mode.
            StateHasChanged();
            await OnModeChanged.InvokeAsync(newMode);
        }

        #endregion Update Form
    }
}
