/*
 * Renders and manages the form for acting on one workflow step of a work order, where the user
 * either accepts and refers it to a next step or rejects it back to an earlier one. The first
 * render is empty: OnAfterRenderAsync then loads the current task and its next steps, fills
 * dataItem and its EditContext, and calls StateHasChanged so the form appears. The radio and
 * dropdown handlers write the chosen target step, role and user into dataItem. They also keep
 * selection fields in sync, which the render methods read to decide what to show. Validate and
 * GetData are public and read the same shared state. The handlers, Validate and the render methods
 * all expect the first-render load to have run, because dataItem and editContext are null before
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Alert;
using ObraZo.Orca.UI.Components.DropDown;
using ObraZo.Orca.UI.Components.Input;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder
{
    /// <summary>
    /// The render tree is built by hand rather than from markup. Validate, GetData, GetIsLastStep,
    /// GetStepAction and GetRejectProcessTask are public, so a holder of a component reference can
    /// check and read the form without submitting it.
    /// </summary>
    public class WorkOrderRegister : ComponentBase
    {
		/// <summary>
		/// This starts as an empty model so that GetIsLastStep and the render methods can read it
		/// before the first-render load replaces it with the fetched task.
		/// </summary>
		private ProcessTaskViewModel currentProcessTask = new ProcessTaskViewModel();

		[Inject]
        private IToastService ToastService { get; set; }

        [Inject]
        private Services.WorkFlow.ProcessActor.ProcessActorService ProcessActorService { get; set; }

        [Inject]
        private Services.WorkFlow.Process.ProcessTaskService ProcessTaskService { get; set; }

        [Inject]
        private Infrastructure.Setting.WebAppSetting WebAppSetting { get; set; }

        /// <summary>
        /// This is the id of the step being acted on. It is copied into dataItem.ProcessTaskId, and
        /// it is the key for fetching the task, its next steps and its reject steps.
        /// </summary>
        [Parameter] public Guid ProcessTaskId { get; set; }

        /// <summary>
        /// HandleValidSubmit raises this with dataItem after it drops the attachment entries that
        /// are still Unchanged.
        /// </summary>
        [Parameter] public EventCallback<WorkOrderViewModel> OnValidSubmit { get; set; }

        /// <summary>
        /// It is read only on first render, and only when the current task has a nonzero
        /// RsponsibleStep. FirstOrDefault is called on it directly, so it must not be null in that
        /// case.
        /// </summary>
        [Parameter] public IList<WorkOrderViewModel> WorkOrderHistory { get; set; }
        /// <summary>
        /// This receives the current task's title once, right after the first-render load.
        /// </summary>
        [Parameter]
        public EventCallback<string> DataBound { get; set; }

        /// <summary>
        /// This receives the loaded current task. It fires after DataBound.
        /// </summary>
        [Parameter] public EventCallback<ProcessTaskViewModel> OnProcessTask { get; set; }

        /// <summary>
        /// This is raised at the end of HandleActionchanged, after dataItem's target fields have
        /// been updated for the new action.
        /// </summary>
        [Parameter] public EventCallback<Helpers.Enum.WorkFlow.WorkOrderStatusEnum> OnStatusChanged { get; set; }

        /// <summary>
        /// Only the Admin value adds the admin-note input to the form.
        /// </summary>
        [Parameter] public Helpers.Enum.Auth.GeneralUserTypeEnum ViewerUserType { get; set; }

        /// <summary>
        /// This wraps dataItem. The EditForm uses it, and Validate calls it for the data-annotation
        /// checks. It is null until the first-render load.
        /// </summary>
        private EditContext editContext;
        /// <summary>
        /// BuildRenderTree emits nothing while this is null, which is why the very first render is
        /// blank.
        /// </summary>
        private WorkOrderViewModel dataItem;

        private IList<ProcessActorViewModel> processActorList;
        private IList<ProcessTaskViewModel> processTaskList;
        /// <summary>
        /// This is copied from the task's RsponsibleStep. At 0 the user picks a role and a user,
        /// and a role is required. Any other value takes the recipient from WorkOrderHistory and
        /// hides both pickers.
        /// </summary>
        private int responsibleStep;
        /// <summary>
        /// This is true when the task allows at least one attachment. It decides whether the
        /// attachment input is rendered.
        /// </summary>
        private bool isAttachmentReady;
        private Infrastructure.Setting.Definitions.MultipleFileAttachmentSettings fileAttachmentSettings;

        /// <summary>
        /// This holds the latest list pushed by InputListAttachment through AttachmentListChanged.
        /// It stays null until the child raises that event. Validate, GetData and HandleValidSubmit
        /// read it.
        /// </summary>
        IList<ViewModels.General.Attachment.AttachmentData> fileAttachments { get; set; }

        private IList<ViewModels.Auth.General.MembershipInfoViewModel> orcaUserList;
        private IList<ProcessTaskResponsibleActorViewModel> processTaskResponsibleActorList;

		/// <summary>
		/// This mirrors dataItem.Status. It picks which section is rendered and which branch
		/// Validate checks.
		/// </summary>
		private WorkOrderStatusEnum selectedStatus;
        /// <summary>
        /// This is taken from the task's ActionType and returned as is by GetStepAction.
        /// </summary>
        private byte stepAllowAction = 0;
		private string taskDescription;
        /// <summary>
        /// This is either 1, when the task requires attachments, or 0. It is passed to the
        /// attachment input as RequiredsCount and gates the attachment check in Validate.
        /// </summary>
        private int attachmentRequiredCount;
        private bool isUserRequired = false;

        /// <summary>
        /// When there is exactly one next step, it is shown as read-only text instead of a
        /// dropdown. GetData then takes the title from processTaskList[0].
        /// </summary>
        private bool isProcessTaskOnlyOne = false;
        /// <summary>
        /// When there is exactly one role, it is auto-selected and shown as text.
        /// HandleActionchanged restores the remembered role only in that case.
        /// </summary>
        private bool isProcessActorOnlyOne = false;

	    /// <summary>
	    /// These flags start true so no required message shows before Validate runs. Validate
	    /// overwrites them, and the next render shows a message for each flag that is false.
	    /// </summary>
	    private bool processActorValidation = true;
	    private bool processUserValidation = true;
	    private bool rejectReasonValidation = true;
	    private bool attachmentValidation = true;
		/// <summary>
		/// GetData reads the titles of these two steps. selectedRejectStep is also what
		/// GetRejectProcessTask returns, and switching to Accept clears it.
		/// </summary>
		private ProcessTaskViewModel selectedAcceptStep = null;
        private ProcessTaskViewModel selectedRejectStep = null;
        /// <summary>
        /// These remember the last chosen target step and role. HandleActionchanged can then put
        /// them back into dataItem when the user switches back to Accept and there was only one
        /// choice.
        /// </summary>
        private Guid selectedEndPointProcessTaskID = Guid.Empty;
		private Guid selectedEndPointProcessActorId = Guid.Empty;

        /// <summary>
        /// HandleActionchanged fetches the reject-step list only while this is false. Otherwise it
        /// reuses rejectProcessTaskList.
        /// </summary>
        private bool rejectStepProcessTaskLoaded = false;
        private IList<ProcessTaskViewModel> rejectProcessTaskList;
        private bool isRejectProcessTaskOnlyOne = false;

        /// <summary>
        /// Loading happens here rather than in initialization, so the first pass renders nothing.
        /// Only the first render does any work, and later renders fall through.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Get MultipleFileAttachment settings from configuration
                fileAttachmentSettings = WebAppSetting.WorkOrderSettings.FileAttachments;

                // dataItem and editContext are created together. The EditContext tracks this exact
                // instance, so dataItem must not be replaced later without a new context.
                dataItem = new WorkOrderViewModel();
                dataItem.ProcessTaskId = ProcessTaskId;
                editContext = new EditContext(dataItem);

                // Accept is the default action, so the first visible form shows the accept
                // section.
                selectedStatus = WorkOrderStatusEnum.Accept;
                dataItem.Status = selectedStatus;


                currentProcessTask = await ProcessTaskService.GetByIdAsync(ProcessTaskId);
                // The allowed attachment count comes from the task. For example, an
                // AttachmentCount of 0 sets isAttachmentReady to false. The attachment input is
                // then never rendered and fileAttachments stays null, and Validate then decides
                // attachments only by attachmentRequiredCount.
                fileAttachmentSettings.Count = currentProcessTask.AttachmentCount;
                if (currentProcessTask.IsAttachmentRequired)
                {
                    attachmentRequiredCount = 1;
                }

                isAttachmentReady = fileAttachmentSettings.Count > 0;

                dataItem.ProcessTask = currentProcessTask;
                responsibleStep = currentProcessTask.RsponsibleStep;

                isUserRequired = currentProcessTask.IsUserRequired;

                // Only a step that is not the last has next steps. The first returned step is
                // preselected through HandleProcessTaskChanged, which also fills the description
                // and role list.
                if (!currentProcessTask.IsLastStep)
                {
                    processTaskList = await ProcessTaskService.GetNextStepByIdAsync(ProcessTaskId);
                    if (processTaskList != null)
                    {
                        isProcessTaskOnlyOne = processTaskList.Count == 1;
                        HandleProcessTaskChanged(processTaskList[0].Id);
                    }
                    else
                    {
                        // Guid.Empty means a next step is expected but none is chosen. Null, set
                        // on the last step, means there is no target at all. Validate treats both
                        // as having no target.
                        dataItem.EndPointProcessTaskID = Guid.Empty;
                    }
                }
                else
                {
                    dataItem.EndPointProcessTaskID = null;
                }

                // When the task names a responsible step, the recipient is the user who started
                // the work order at that earlier step. The step's task is looked up by process id
                // and step number, and then matched in the history. If no history entry matches,
                // EndPointUserId ends up null.
                if (dataItem.ProcessTask.RsponsibleStep != 0)
                {
                    var processTask = await ProcessTaskService.GetByStepAsync(dataItem.ProcessTask.ProcessId, dataItem.ProcessTask.RsponsibleStep);

                    dataItem.EndPointUserId = WorkOrderHistory.FirstOrDefault(c => c.ProcessTaskId == processTask.Id)?.StartPointUserId;
                }

                stepAllowAction = currentProcessTask.ActionType;

                // The callbacks run only after all loading so the parent receives final values.
                // The title goes out before the task.
                await DataBound.InvokeAsync(currentProcessTask.Title);
                await OnProcessTask.InvokeAsync(currentProcessTask);

                // Finishing OnAfterRenderAsync does not re-render by itself. Without this call,
                // the form filled in above would stay unrendered.
                StateHasChanged();

            }
        }
       


        /// <summary>
        /// This is wired to the action radio group's ValueChanged. It switches dataItem between an
        /// accept target and a reject target.
        /// </summary>
        protected async Task HandleActionchanged(WorkOrderStatusEnum value)
        {
            selectedStatus = value;
            dataItem.Status = value;

            if (value == WorkOrderStatusEnum.Reject)
            {
                // A reject target is offered only when the task has reject steps. Without them the
                // target is set to null.
                if (currentProcessTask.RejectStepList?.Count() > 0)
                {
                    if (!rejectStepProcessTaskLoaded)
                    {
                        rejectProcessTaskList = await ProcessTaskService.GetRejectStepByIdAsync(ProcessTaskId);
                    }
                    
                    if (rejectProcessTaskList != null)
                    {
                        isRejectProcessTaskOnlyOne = rejectProcessTaskList.Count() == 1;
                        // The first reject step is preselected. HandleRejectProcessTaskChanged
                        // then writes its id into both EndPointProcessTaskID and
                        // selectedEndPointProcessTaskID.
                        selectedRejectStep = rejectProcessTaskList[0];
                        HandleRejectProcessTaskChanged(rejectProcessTaskList[0].Id);

						// A reject sends the order back to a step only, so any role chosen under
						// Accept is cleared.
						dataItem.EndPointProcessActorId = null;
                    }
                    else
                    {
                        dataItem.EndPointProcessTaskID = Guid.Empty;
                    }
                }
                else
                {
                    dataItem.EndPointProcessTaskID = null;
                }

            }
            else
            {
                // This is cleared so GetRejectProcessTask and GetData stop reporting a reject step
                // once the action is Accept.
                selectedRejectStep = null;
				// a next step exists only when this is not the last step
				if (!currentProcessTask.IsLastStep)
                {
                    // The next-step list loaded on first render is reused without fetching again.
                    // HandleProcessTaskChanged reselects the first step and rebuilds the role
                    // list.
                    if (processTaskList != null)
                    {
						isProcessTaskOnlyOne = processTaskList.Count == 1;
                        HandleProcessTaskChanged(processTaskList[0].Id);

                    }
                    else
                    {
                        dataItem.EndPointProcessTaskID = Guid.Empty;
                    }

                }
                else
                {
                    dataItem.EndPointProcessTaskID = null;
                }

                // This overrides the branch above. The target step and role are kept only when
                // there was a single choice. Otherwise they are reset so the user picks again. For
                // example, with three next steps the target becomes Guid.Empty. On the last step
                // there is no next step, so the target stays null.
                dataItem.EndPointProcessTaskID = currentProcessTask.IsLastStep ? null : (isProcessTaskOnlyOne ? selectedEndPointProcessTaskID : Guid.Empty);
                // The role is restored only when there is one. For example, with two roles this
                // sets EndPointProcessActorId to null, and Validate then fails until a role is
                // picked.
                dataItem.EndPointProcessActorId = isProcessActorOnlyOne ? selectedEndPointProcessActorId : null;
            }

            // This is raised last so the listener sees dataItem in its final state for the new
            // action.
            await OnStatusChanged.InvokeAsync(value);
        }

        /// <summary>
        /// This runs through the EditForm's OnValidSubmit, which fires once the data-annotation
        /// checks on editContext pass.
        /// </summary>
        protected async Task HandleValidSubmit()
        {
            if (fileAttachments != null)
            {
                // skip new empty files
                IList<ViewModels.General.Attachment.AttachmentData> filteredAttachments = new List<ViewModels.General.Attachment.AttachmentData>();
                foreach (var fileAttachment in fileAttachments)
                {
                    // Entries still Unchanged (no file picked) are left out. When nothing remains,
                    // FileAttachments stays null rather than an empty list.
                    if (fileAttachment.Status != Helpers.Enum.General.AttachmentStatusEnum.Unchanged)
                    {
                        filteredAttachments.Add(fileAttachment);
                    }
                }

                // For example, three entries with one that is not Unchanged leave a list of one.
                // Because a new list instance is assigned, the attachment input's SetKey changes
                // and the input is rebuilt on the next render.
                dataItem.FileAttachments = null;
                if (filteredAttachments.Count > 0)
                {
                    dataItem.FileAttachments = new List<ViewModels.General.Attachment.AttachmentData>();
                }

                foreach (var fileAttachment in filteredAttachments)
                {
                    dataItem.FileAttachments.Add(fileAttachment);
                }

            }

            // dataItem is passed as the same instance the form edits, so the listener sees every
            // field set so far.
            await OnValidSubmit.InvokeAsync(dataItem);
        }

        /// <summary>
        /// This is called by the next-step dropdown and by the accept paths of the load and action
        /// handlers. The id must match an entry in processTaskList, because First throws when
        /// nothing matches.
        /// </summary>
        protected void HandleProcessTaskChanged(Guid e)
        {
			dataItem.EndPointProcessTaskID = e;
			selectedEndPointProcessTaskID = e;

            selectedAcceptStep = processTaskList.First(x => x.Id == e);

            taskDescription = selectedAcceptStep.Description;
            // The step's responsible actors give the role choices. The step's description is shown
            // as an info alert under the accept section.
            processTaskResponsibleActorList = selectedAcceptStep.ProcessTaskResponsibleActors;

            // Find if assignee list hasAssignee then shows assignee user list
            if (processTaskResponsibleActorList?.Count > 0)
            {
                // Only the ProcessActor of each responsible entry is kept, so the role dropdown
                // binds directly to ProcessActorViewModel.
                processActorList = new List<ProcessActorViewModel>();

                foreach (var actor in processTaskResponsibleActorList)
                {
                    processActorList.Add(actor.ProcessActor);
                }

                // Select Assignee
                isProcessActorOnlyOne = processActorList.Count == 1;
                // The user list is rebuilt for the new step, so a user picked for the old one goes.
                if (responsibleStep == 0)
                {
                    dataItem.EndPointUserId = null;
                }
                if (isProcessActorOnlyOne)
                {
                    // A single role is selected automatically, which also loads that role's users.
                    HandleProcessActorChanged(processActorList[0].Id);
                }
                else
                {
                    // With several roles, both the role and the user list are cleared, so the user
                    // dropdown stays empty until a role is picked.
                    dataItem.EndPointProcessActorId = null;
                    orcaUserList = null;
                }
            }
            else
            {
                // A null list hides the role and user pickers, because BuildAcceptSection renders
                // them only when this list exists.
                processActorList = null;
            }
        }
        /// <summary>
        /// This is called by the role dropdown, and by HandleProcessTaskChanged when there is a
        /// single role. An empty id clears the user list but leaves the earlier role id in
        /// dataItem.
        /// </summary>
        protected async Task HandleProcessActorChanged(Guid e)
        {
            if (e != Guid.Empty)
            {
                dataItem.EndPointProcessActorId = e;

				selectedEndPointProcessActorId = e;

                // The users returned for the role feed the user dropdown through orcaUserList.
                orcaUserList = await ProcessActorService.GetUsersByProcessActorIdAsync(e);
            }
            else
            {
                orcaUserList = null;
			}
            // The users arrive after an await. When this runs from HandleProcessTaskChanged rather
            // than as an event callback, nothing else triggers a render, so this call shows the
            // loaded list.
            StateHasChanged();
        }

        protected void HandleEndPointUserIdChanged(Guid e)
        {
            // An empty id is stored as null, so that choice counts as no user when Validate checks
            // isUserRequired.
            dataItem.EndPointUserId = e != Guid.Empty ? e : null;
        }

        /// <summary>
        /// The id must match an entry in rejectProcessTaskList, because First throws otherwise. The
        /// target and the remembered target are updated together.
        /// </summary>
        protected void HandleRejectProcessTaskChanged(Guid e)
        {
            selectedRejectStep = rejectProcessTaskList.First(c => c.Id == e);

            dataItem.EndPointProcessTaskID = e;
            selectedEndPointProcessTaskID = e;
        }

        /// <summary>
        /// The data-annotation checks run first, and the custom checks run only if those pass. The
        /// custom results are stored in the validation fields, so the next render shows the
        /// matching required messages.
        /// </summary>
        public bool Validate()
        {
            bool isValid = editContext.Validate();

            if (isValid)
            {
                if (selectedStatus == WorkOrderStatusEnum.Accept)
                {
                    // The role and user checks apply only once a real target step is set. On the
                    // last step, or with no step chosen, those flags keep their earlier values.
                    if (dataItem.EndPointProcessTaskID != null && dataItem.EndPointProcessTaskID != Guid.Empty)
                    {
                        // A role is required only when responsibleStep is 0. For example, with a
                        // target set and EndPointProcessActorId null, the flag becomes false and
                        // Validate returns false. With a nonzero responsible step, the flag is
                        // left as it was.
                        if (responsibleStep == 0)
                        {
                            processActorValidation = dataItem.EndPointProcessActorId != null && dataItem.EndPointProcessActorId != Guid.Empty;
                        }

                        // The user check depends on the task's IsUserRequired. EndPointUserId may
                        // already be filled from WorkOrderHistory on first render.
                        processUserValidation = (isUserRequired ? dataItem.EndPointUserId != null : true);
                    }

                    if (fileAttachments != null)
                    {

                        if (attachmentRequiredCount > 0)
                        {
                            // When attachments are required, at least one entry must be in a
                            // status other than Unchanged. For example, two entries that are both
                            // Unchanged fail this check.
                            attachmentValidation = fileAttachments.Any(a => a.Status != Helpers.Enum.General.AttachmentStatusEnum.Unchanged);

                        }
                    }
                    else
                    {
                        // With no list from the attachment input, the check passes only when
                        // nothing is required. For example, a task that requires attachments,
                        // where the input was never touched, fails here.
                        attachmentValidation = (attachmentRequiredCount == 0);
                    }

                    isValid = processActorValidation && processUserValidation && attachmentValidation;
                }
                else
                {
                    // Reject needs a reason other than Unknown. The reject branch ignores the role
                    // and user flags entirely.
                    rejectReasonValidation = dataItem.RejectReason != Helpers.Enum.WorkFlow.WorkOrderRejectReasonEnum.Unknown;

                    if (fileAttachments != null)
                    {
                        if (attachmentRequiredCount > 0)
                        {
                            attachmentValidation = fileAttachments.Any(a => a.Status != Helpers.Enum.General.AttachmentStatusEnum.Unchanged);
                        }
                    }
                    else
                    {
                        attachmentValidation = (attachmentRequiredCount == 0);
                    }

                    isValid = rejectReasonValidation && attachmentValidation;
                }


            }
            return isValid;
        }

        /// <summary>
        /// This applies the same attachment filtering as HandleValidSubmit. It then prefixes the
        /// title with the chosen target step's title and returns the live dataItem, not a copy.
        /// </summary>
        public WorkOrderViewModel GetData()
        {
            if (fileAttachments != null)
            {
                // skip new empty files
                IList<ViewModels.General.Attachment.AttachmentData> filteredAttachments = new List<ViewModels.General.Attachment.AttachmentData>();
                foreach (var fileAttachment in fileAttachments)
                {
                    if (fileAttachment.Status != Helpers.Enum.General.AttachmentStatusEnum.Unchanged)
                    {
                        filteredAttachments.Add(fileAttachment);
                    }
                }

                dataItem.FileAttachments = null;
                if (filteredAttachments.Count > 0)
                {
                    dataItem.FileAttachments = new List<ViewModels.General.Attachment.AttachmentData>();
                }

                foreach (var fileAttachment in filteredAttachments)
                {
                    dataItem.FileAttachments.Add(fileAttachment);
                }

            }

            if (dataItem.Status == WorkOrderStatusEnum.Accept)
            {
                // With one next step its title comes from the list. Otherwise it comes from the
                // step picked in the dropdown. If the title is empty, dataItem.Title is left
                // unchanged.
                var title = isProcessTaskOnlyOne ? processTaskList[0]?.Title : selectedAcceptStep?.Title;

                if (!string.IsNullOrEmpty(title))
                {
                    // For example, an accepted order going to a step titled Review gets the
                    // WOReferStep text, then ": ", then Review.
                    dataItem.Title = Translation.DataDictionary.WOReferStep + ": " + title;
                }
            }
            else
            {
                // The reject title follows the same rule: one reject step uses the list entry, and
                // otherwise the selected reject step is used.
                var title = isRejectProcessTaskOnlyOne ? rejectProcessTaskList[0]?.Title : selectedRejectStep?.Title;

                if (!string.IsNullOrEmpty(title))
                {
                    dataItem.Title = Translation.DataDictionary.WORejectStep + ": " + title;
                }
            }

            return dataItem;

        }

        /// <summary>
        /// This reads the loaded task. Before the first-render load it reads the empty placeholder
        /// model.
        /// </summary>
        public bool GetIsLastStep()
        {
            return currentProcessTask.IsLastStep;
        }

        public byte GetStepAction()
        {
            return stepAllowAction;
        }

        public ProcessTaskViewModel GetRejectProcessTask()
        {
            return selectedRejectStep;
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, so Blazor can diff renders. Nothing is emitted
        /// until the first-render load has created dataItem.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (dataItem != null)
            {
                // The fragment ignores the context argument, because BuildFormContent reads the
                // editContext field, which is the same object the EditForm receives.
                RenderFragment<EditContext> formContent = context => BuildFormContent;

                builder.OpenComponent<EditForm>(0);
                builder.AddAttribute(1, "EditContext", editContext);
                builder.AddAttribute(2, "enctype", "multipart/form-data");
                builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                // When the data-annotation checks fail, an error toast is shown and OnValidSubmit
                // is not raised.
                builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () => ToastService.ShowError(Translation.SystemMessages.Message9004)));
                builder.AddAttribute(5, "ChildContent", formContent);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The form has these parts in order: current step details, the action radio group, the
        /// accept or reject section, the attachment input, the description, and the admin note for
        /// admins.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            // current step information
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-12 col-md-4");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-3");
            builder.OpenElement(7, "label");
            builder.AddContent(8, Translation.DataDictionary.WOCurrentAction);
            builder.CloseElement();
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "form-control");
            builder.AddContent(11, currentProcessTask.Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-12 col-md-8");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "mb-3");
            builder.OpenElement(16, "label");
            builder.AddContent(17, Translation.DataDictionary.Description);
            builder.CloseElement();
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "form-control");
            builder.AddContent(20, currentProcessTask.Description);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // accept / reject choice
            Expression<Func<WorkOrderStatusEnum>> statusExpression = () => selectedStatus;
            // The radio options are built by BuildActionOptions and passed as the group's
            // ChildContent.
            RenderFragment actionOptions = BuildActionOptions;

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.OpenComponent<InputRadioGroup<WorkOrderStatusEnum>>(23);
            builder.AddAttribute(24, "Name", "Action");
            // Value, ValueChanged and ValueExpression go together. Blazor input components need
            // ValueExpression to identify the bound field inside an EditContext.
            builder.AddAttribute(25, "Value", selectedStatus);
            builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<WorkOrderStatusEnum>(this, HandleActionchanged));
            builder.AddAttribute(27, "ValueExpression", statusExpression);
            builder.AddAttribute(28, "ChildContent", actionOptions);
            builder.CloseComponent();
            builder.CloseElement();

            // The accept section appears only when the step has next steps. The reject section
            // appears only when RejectStepList has items.
            if (selectedStatus == WorkOrderStatusEnum.Accept)
            {
                if (!currentProcessTask.IsLastStep)
                {
                    // The region gives the helper its own sequence space, so its numbers, starting
                    // from 0, do not clash with this method's numbers.
                    builder.OpenRegion(29);
                    BuildAcceptSection(builder);
                    builder.CloseRegion();
                }
            }
            else if (currentProcessTask.RejectStepList?.Count() > 0)
            {
                builder.OpenRegion(30);
                BuildRejectSection(builder);
                builder.CloseRegion();
            }

            if (isAttachmentReady)
            {
                builder.OpenComponent<InputListAttachment>(31);
                builder.AddAttribute(32, "RequiredsCount", attachmentRequiredCount);
                builder.AddAttribute(33, "DataItems", dataItem.FileAttachments);
                builder.AddAttribute(34, "Label", Translation.DataDictionary.WOSelectFile);
                builder.AddAttribute(35, "SelectMessage", Translation.DataDictionary.SelectFile);
                builder.AddAttribute(36, "AttachmentSettings", fileAttachmentSettings);
                builder.AddAttribute(37, "AttachmentType", Helpers.Enum.General.AttachmentFileTypeEnum.WorkOrder);
                // The child's list is stored only in fileAttachments. It reaches
                // dataItem.FileAttachments only through GetData or HandleValidSubmit.
                builder.AddAttribute(38, "AttachmentListChanged", EventCallback.Factory.Create<List<ViewModels.General.Attachment.AttachmentData>>(this, attachments => fileAttachments = attachments));
                // The key is the list instance. When GetData or HandleValidSubmit assigns a new
                // list or null, the key changes, and Blazor rebuilds the attachment input instead
                // of updating it.
                builder.SetKey(dataItem.FileAttachments);
                builder.CloseComponent();

                if (!attachmentValidation)
                {
                    // AddRequiredMessage uses sequences 39 to 41, which is why the description
                    // block starts at 42.
                    AddRequiredMessage(builder, 39, Translation.DataDictionary.WOSelectFile);
                }
            }

            // description
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "mb-3");
            builder.OpenElement(44, "label");
            builder.AddAttribute(45, "for", "Description");
            builder.AddContent(46, Translation.DataDictionary.WODescription);
            builder.CloseElement();
            builder.OpenComponent<AvInputText>(47);
            builder.AddAttribute(48, "Id", "Description");
            builder.AddAttribute(49, "MaxLength", 4000);
            builder.AddAttribute(50, "Value", dataItem.Description);
            builder.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => dataItem.Description = value));
            builder.CloseComponent();
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "form-control-validation");
            // AddValidationMessage uses 54 and 55 for the component and its For attribute.
            AddValidationMessage(builder, 54, () => dataItem.Description);
            builder.CloseElement();
            builder.CloseElement();

            // admin note
            if (ViewerUserType == Helpers.Enum.Auth.GeneralUserTypeEnum.Admin)
            {
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "mb-3");
                builder.OpenElement(58, "label");
                builder.AddAttribute(59, "for", "AdminNote");
                builder.AddContent(60, Translation.DataDictionary.AdminNote);
                builder.CloseElement();
                builder.OpenComponent<AvInputText>(61);
                builder.AddAttribute(62, "Id", "AdminNote");
                builder.AddAttribute(63, "MaxLength", 4000);
                builder.AddAttribute(64, "Value", dataItem.AdminNote);
                builder.AddAttribute(65, "ValueChanged", EventCallback.Factory.Create<string>(this, value => dataItem.AdminNote = value));
                builder.CloseComponent();
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "form-control-validation");
                AddValidationMessage(builder, 68, () => dataItem.AdminNote);
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Accept is always offered. Reject is offered only when the task's RejectSteps text is not
        /// blank. Whether the reject section then shows depends separately on RejectStepList.
        /// </summary>
        private void BuildActionOptions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-6 col-md-4");
            builder.OpenComponent<InputRadio<WorkOrderStatusEnum>>(2);
            builder.AddAttribute(3, "Name", "Action");
            builder.AddAttribute(4, "Value", WorkOrderStatusEnum.Accept);
            builder.CloseComponent();
            builder.OpenElement(5, "label");
            builder.AddAttribute(6, "class", "m-2");
            builder.OpenElement(7, "i");
            builder.AddAttribute(8, "class", "bi-check-lg h3 text-success me-1");
            builder.CloseElement();
            builder.AddContent(9, Translation.DataDictionary.WOConfirm);
            builder.CloseElement();
            builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(currentProcessTask.RejectSteps))
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col-6 col-md-4");
                builder.OpenComponent<InputRadio<WorkOrderStatusEnum>>(12);
                builder.AddAttribute(13, "Name", "Action");
                builder.AddAttribute(14, "Value", WorkOrderStatusEnum.Reject);
                builder.CloseComponent();
                builder.OpenElement(15, "label");
                builder.AddAttribute(16, "class", "m-2");
                builder.OpenElement(17, "i");
                builder.AddAttribute(18, "class", "bi-x-lg h3 text-danger me-1");
                builder.CloseElement();
                builder.AddContent(19, Translation.DataDictionary.WOReject);
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// This block covers the next step, and when responsibleStep is 0 and roles exist, the role
        /// and user pickers. It ends with the chosen step's description as an info alert.
        /// </summary>
        private void BuildAcceptSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            // next step
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-md-4");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mb-3");
            builder.OpenElement(6, "label");
            builder.AddAttribute(7, "for", "ProcessTask");
            builder.AddContent(8, Translation.DataDictionary.WOReferStep);
            builder.CloseElement();

            // Several next steps get a required dropdown. A single step is shown as read-only
            // text, because HandleProcessTaskChanged has already selected it.
            if (!isProcessTaskOnlyOne)
            {
                RenderFragment<ProcessTaskViewModel> processTaskTemplate = processTask => itemBuilder =>
                {
                    itemBuilder.OpenElement(0, "option");
                    itemBuilder.AddAttribute(1, "value", processTask.Id);
                    // An option is marked selected when its id equals dataItem.ProcessTaskId, the
                    // id of the step being acted on.
                    itemBuilder.AddAttribute(2, "selected", processTask.Id == dataItem.ProcessTaskId);
                    itemBuilder.AddContent(3, processTask.Title);
                    itemBuilder.CloseElement();
                };

                builder.OpenComponent<AvDropdown<ProcessTaskViewModel, Guid>>(9);
                builder.AddAttribute(10, "Id", "ProcessTask");
                builder.AddAttribute(11, "IsRequired", true);
                builder.AddAttribute(12, "ShowLoading", true);
                builder.AddAttribute(13, "ShowDefaultFirstItem", true);
                builder.AddAttribute(14, "DataItems", processTaskList);
                builder.AddAttribute(15, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleProcessTaskChanged));
                builder.AddAttribute(16, "ItemTemplate", processTaskTemplate);
                builder.CloseComponent();

                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "form-control-validation");
                AddValidationMessage(builder, 19, () => dataItem.EndPointProcessTaskID);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "form-control required-filled");
                builder.AddContent(23, processTaskList[0].Title);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            // The role and user pickers appear only when the recipient is not taken from an
            // earlier step and the chosen step has roles.
            if (responsibleStep == 0 && processActorList != null)
            {
                // responsible role
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "col-12 col-md-4");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "mb-3");
                builder.OpenElement(28, "label");
                builder.AddAttribute(29, "for", "ProcessActor");
                builder.AddContent(30, Translation.DataDictionary.WOReferActorRole);
                builder.CloseElement();

                if (!isProcessActorOnlyOne)
                {
                    RenderFragment<ProcessActorViewModel> processActorTemplate = processActor => itemBuilder =>
                    {
                        itemBuilder.OpenElement(0, "option");
                        itemBuilder.AddAttribute(1, "value", processActor.Id);
                        // The selected option follows the role now stored in dataItem, so an
                        // auto-selected or restored role shows as chosen.
                        itemBuilder.AddAttribute(2, "selected", dataItem.EndPointProcessActorId == processActor.Id);
                        itemBuilder.AddContent(3, processActor.Title);
                        itemBuilder.CloseElement();
                    };

                    builder.OpenComponent<AvDropdown<ProcessActorViewModel, Guid>>(31);
                    builder.AddAttribute(32, "Id", "ProcessActor");
                    builder.AddAttribute(33, "IsRequired", true);
                    builder.AddAttribute(34, "ShowLoading", true);
                    builder.AddAttribute(35, "ShowDefaultFirstItem", true);
                    builder.AddAttribute(36, "DataItems", processActorList);
                    builder.AddAttribute(37, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleProcessActorChanged));
                    builder.AddAttribute(38, "ItemTemplate", processActorTemplate);
                    builder.CloseComponent();

                    if (!processActorValidation)
                    {
                        AddRequiredMessage(builder, 39, Translation.DataDictionary.WOReferActorRole);
                    }
                }
                else
                {
                    builder.OpenElement(42, "div");
                    builder.AddAttribute(43, "class", "form-control required-filled");
                    builder.AddContent(44, processActorList[0].Title);
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();

                // responsible user
                RenderFragment<ViewModels.Auth.General.MembershipInfoViewModel> userTemplate = profile => itemBuilder =>
                {
                    itemBuilder.OpenElement(0, "option");
                    itemBuilder.AddAttribute(1, "value", profile.UserId);
                    itemBuilder.AddContent(2, profile.GetPersonalName());
                    itemBuilder.CloseElement();
                };

                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "col-12 col-md-4");
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "mb-3");
                builder.OpenElement(49, "label");
                builder.AddAttribute(50, "for", "ResponsibleUser");
                builder.AddContent(51, Translation.DataDictionary.WOReferUser);
                builder.CloseElement();

                // The user dropdown is always rendered in this block. It is fed by orcaUserList,
                // which stays null until a role is chosen and its users are loaded.
                builder.OpenComponent<AvDropdown<ViewModels.Auth.General.MembershipInfoViewModel, Guid>>(52);
                builder.AddAttribute(53, "Id", "ResponsibleUser");
                builder.AddAttribute(54, "ShowDefaultFirstItem", true);
                builder.AddAttribute(55, "ShowLoading", true);
                builder.AddAttribute(56, "DataItems", orcaUserList);
                builder.AddAttribute(57, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleEndPointUserIdChanged));
                builder.AddAttribute(58, "ItemTemplate", userTemplate);
                builder.CloseComponent();

                if (!processUserValidation)
                {
                    AddRequiredMessage(builder, 59, Translation.DataDictionary.WOReferUser);
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            // taskDescription comes from the selected next step, not the current one. It changes
            // each time HandleProcessTaskChanged runs.
            if (!string.IsNullOrEmpty(taskDescription))
            {
                RenderFragment descriptionContent = contentBuilder => contentBuilder.AddContent(0, taskDescription);

                builder.OpenComponent<AvAlert>(62);
                builder.AddAttribute(63, "Theme", ThemeTypeEnum.Info);
                builder.AddAttribute(64, "ChildContent", descriptionContent);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// This block holds the return-step choice and the required reject reason. Both write
        /// directly into dataItem.
        /// </summary>
        private void BuildRejectSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            // return step
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12 col-md-4");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mb-3");
            builder.OpenElement(6, "label");
            builder.AddAttribute(7, "for", "RejectProcessTask");
            builder.AddContent(8, Translation.DataDictionary.WORejectStep);
            builder.CloseElement();

            // Several reject steps get a dropdown. A single step is shown as text, because
            // HandleActionchanged has already selected it.
            if (!isRejectProcessTaskOnlyOne)
            {
                RenderFragment<ProcessTaskViewModel> rejectProcessTaskTemplate = rejectProcessTask => itemBuilder =>
                {
                    itemBuilder.OpenElement(0, "option");
                    itemBuilder.AddAttribute(1, "value", rejectProcessTask.Id);
                    itemBuilder.AddAttribute(2, "selected", rejectProcessTask.Id == dataItem.ProcessTaskId);
                    itemBuilder.AddContent(3, rejectProcessTask.Title);
                    itemBuilder.CloseElement();
                };

                builder.OpenComponent<AvDropdown<ProcessTaskViewModel, Guid>>(9);
                builder.AddAttribute(10, "Id", "RejectProcessTask");
                builder.AddAttribute(11, "IsRequired", true);
                builder.AddAttribute(12, "ShowLoading", true);
                builder.AddAttribute(13, "ShowDefaultFirstItem", true);
                builder.AddAttribute(14, "DataItems", rejectProcessTaskList);
                builder.AddAttribute(15, "SelectedValueChanged", EventCallback.Factory.Create<Guid>(this, HandleRejectProcessTaskChanged));
                builder.AddAttribute(16, "ItemTemplate", rejectProcessTaskTemplate);
                builder.CloseComponent();

                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "form-control-validation");
                AddValidationMessage(builder, 19, () => dataItem.EndPointProcessTaskID);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "form-control required-filled");
                builder.AddContent(23, rejectProcessTaskList[0].Title);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            // reject reason
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-12 col-md-4");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "mb-3");
            builder.OpenElement(28, "label");
            builder.AddContent(29, Translation.DataDictionary.WORejectReason);
            builder.CloseElement();

            builder.OpenComponent<AvEnumDropdown<WorkOrderRejectReasonEnum, byte>>(30);
            builder.AddAttribute(31, "IsRequired", true);
            builder.AddAttribute(32, "RemoveValue", (byte?)0);
            builder.AddAttribute(33, "ShowDefaultFirstItem", true);
            builder.AddAttribute(34, "SelectedValue", dataItem.RejectReason);
            // The reason goes straight into dataItem. Validate then checks that it is not Unknown.
            builder.AddAttribute(35, "SelectedValueChanged", EventCallback.Factory.Create<WorkOrderRejectReasonEnum>(this, value => dataItem.RejectReason = value));
            builder.CloseComponent();

            if (!rejectReasonValidation)
            {
                AddRequiredMessage(builder, 36, Translation.DataDictionary.WORejectReason);
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// This uses sequence and sequence + 1, so callers must leave a gap of two numbers after
        /// it.
        /// </summary>
        private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            builder.OpenComponent<ValidationMessage<TValue>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// This uses sequence through sequence + 2. The message is the Required template formatted
        /// with the field's title.
        /// </summary>
        private static void AddRequiredMessage(RenderTreeBuilder builder, int sequence, string fieldTitle)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "form-control-validation");
            builder.AddContent(sequence + 2, string.Format(Translation.SystemMessages.Required, fieldTitle));
            builder.CloseElement();
        }

    }
}
