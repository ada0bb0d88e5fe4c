/*
 * Blazor component that builds a work-order registration form in code and works out which process
 * step the new order moves to. On initialization it creates a fresh WorkOrderViewModel in Drafting
 * status. It then loads either the explicit endpoint task or the next steps after ProcessTaskId.
 * When exactly one task comes back, it records whether that task is the last step, its responsible
 * actors and its action type. The form's attachment control reports its list back through a
 * callback, and HandleValidSubmit and GetData copy only changed or data-bearing attachments into
 * the model. Parents either submit through the rendered save button or call Validate, GetData,
 * GetIsLastStep and GetStepAction on a component reference.
 */
using ObraZo.Orca.ViewModels.Base;
using ObraZo.Orca.ViewModels.General.Attachment;
using ObraZo.Orca.ViewModels.WorkFlow.ProcessActor;
using ObraZo.Orca.ViewModels.WorkFlow.WorkOrder;
using ObraZo.Orca.UI.Common.EnumDefintion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.Setting;
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Services.WorkFlow.Process;
using ObraZo.Orca.Client.Component.Core.Attachment;
using ObraZo.Orca.Helpers.Enum.General;
using ObraZo.Orca.Helpers.Enum.WorkFlow;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.Translation;

namespace ObraZo.Orca.Client.Component.WorkFlow.WorkOrder

{
    public class WorkOrderRegister2 : ComponentBase
    {
        [Parameter] public string IndexNavigateUrl { get; set; } = "";
        private EditContext? editContext;
        private WorkOrderViewModel dataItem = null!;
        private IList<ProcessActorViewModel>? processActorList;
        private IList<ProcessTaskViewModel>? processTaskList;
        private IList<ProcessTaskResponsibleActorViewModel>? processTaskResponsibleActorList;
        /// <summary>
        /// True when the chosen task has IsLastStep set; parents read it through GetIsLastStep.
        /// </summary>
        private bool lastStep = false;
        private WorkOrderStatusEnum selectedStatus;
        private Guid endpointUserId;
        /// <summary>
        /// ActionType of the currently chosen task, returned unchanged by GetStepAction.
        /// </summary>
        private byte stepAllowAction;
        [Parameter] public FormEditorModeEnum FormMode { get; set; }
        [Parameter] public bool EnableInsert { get; set; }
        
        [Parameter] public Guid ProcessTaskId { get; set; }

        [Parameter] public Guid? EndPointProcessTaskId { get; set; }

        [Inject] private IToastService ToastService { get; set; } = null!;

        [Parameter] public EventCallback<WorkOrderViewModel> OnValidSubmit { get; set; }
        [Parameter] public EventCallback DataBound { get; set; }
        [Parameter] public EventCallback<WorkOrderStatusEnum> OnStatusChanged { get; set; }

        [Inject] ProcessTaskService ProcessTaskService { get; set; } = null!;
        [Inject] WebAppSetting WebAppSetting { get; set; } = null!;

        /// <summary>
        /// The setter keeps the field, the model's Status and the parent in step. It writes through
        /// dataItem, so the model must exist before the first assignment. The task returned by
        /// OnStatusChanged is not awaited.
        /// </summary>
        WorkOrderStatusEnum SelectedStatus
        {
            get => selectedStatus;
            set
            {
                selectedStatus = value;
                dataItem!.Status = value;
                OnStatusChanged.InvokeAsync(value);
            }
        }

        /// <summary>
        /// Stays null until InputListAttachment raises AttachmentListChanged. While it is null,
        /// submitting and GetData leave the model's FileAttachments as they are.
        /// </summary>
        private IList<AttachmentData> fileAttachments { get; set; } = null!;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Created before SelectedStatus is assigned, because the setter writes the status into
            // this model.
            dataItem = new WorkOrderViewModel();
            //default values
            SelectedStatus = WorkOrderStatusEnum.Drafting;
            editContext = new EditContext(dataItem);
            if (SelectedStatus == WorkOrderStatusEnum.Drafting)
            {
                // A null or empty endpoint id means the next steps are looked up from
                // ProcessTaskId. Otherwise the single endpoint task is wrapped in a list so the
                // code below handles both cases the same way.
                if (EndPointProcessTaskId == null || EndPointProcessTaskId == Guid.Empty)
                {
                    processTaskList = await ProcessTaskService.GetNextStepByIdAsync(ProcessTaskId);
                }
                else
                {
                    var item = await ProcessTaskService.GetByIdAsync(EndPointProcessTaskId.Value);
                    processTaskList = new List<ProcessTaskViewModel> { item };
                }

                // Only a single candidate is chosen automatically. With zero or several tasks,
                // lastStep, the actor list and the model's task id stay unset until
                // HandleProcessTaskChanged runs.
                if (processTaskList!.Count == 1)
                {
                    var processTaskViewModel = processTaskList[0];
                    if (processTaskViewModel != null)
                    {
                        if (processTaskViewModel.IsLastStep)
                        {
                            lastStep = true;
                        }
                        else
                        {
                            // Each responsible-actor entry is projected to its ProcessActor. If
                            // the task has no responsible-actor list, processActorList stays null.
                            processTaskResponsibleActorList = processTaskViewModel.ProcessTaskResponsibleActors;
                            if (processTaskResponsibleActorList != null)
                            {
                                processActorList = new List<ProcessActorViewModel>();
                                foreach (var item in processTaskResponsibleActorList)
                                {
                                    processActorList.Add(item.ProcessActor!);
                                }
                            }
                        }

                        // Initialization fills ProcessTaskId, while a later selection change fills
                        // EndPointProcessTaskID instead.
                        dataItem.ProcessTaskId = processTaskViewModel.Id;
                        stepAllowAction = processTaskViewModel.ActionType;
                    }
                    else
                    {
                        // A null task entry clears the model, and BuildRenderTree then renders
                        // nothing.
                        dataItem = null!;
                    }
                }
            }

            // Raised after loading, whether or not a task was chosen, so the parent can query
            // GetIsLastStep and GetStepAction.
            await DataBound.InvokeAsync();


        }

        /// <summary>
        /// Runs only after the EditContext validates. It keeps attachments whose status is not
        /// Unchanged or that carry Data. For example, given one Unchanged attachment with empty
        /// Data, one with another status and one Unchanged attachment with Data, two are passed to
        /// OnValidSubmit.
        /// </summary>
        protected async Task HandleValidSubmit()
        {
            //*************append deleted and new files ******************
            if (fileAttachments != null)
            {
                IList<AttachmentData> attachmentsToSend = new List<AttachmentData>();
                foreach (var attachmentData in fileAttachments)
                {
                    if (attachmentData.Status != AttachmentStatusEnum.Unchanged ||
                        !string.IsNullOrEmpty(attachmentData.Data))
                    {
                        attachmentsToSend.Add(attachmentData);
                    }
                }

                // New and deleted attachments are passed on here. If there are none,
                // FileAttachments ends up null.
                dataItem.FileAttachments = null;

                // The list is created only when there is something to send, so the model ends up
                // with null rather than an empty list.
                if (attachmentsToSend.Count > 0)
                {
                    dataItem.FileAttachments = new List<AttachmentData>();
                }

                foreach (var attachmentData in attachmentsToSend)
                {
                    dataItem.FileAttachments!.Add(attachmentData);
                }
            }

            //*****************************
            await OnValidSubmit.InvokeAsync(dataItem);

        }

        /// <summary>
        /// An empty id is ignored, so clearing the selection keeps the previously chosen actor, but
        /// the component re-renders either way.
        /// </summary>
        protected void HandleProcessActorChanged(Guid e)
        {
            if (e != Guid.Empty)
            {
                dataItem.EndPointProcessActorId = e;
            }

            StateHasChanged();
        }

        protected void HandleProcessTaskChanged(Guid e)
        {
            // First throws if the id is not in processTaskList, and processTaskList must already
            // have been loaded during initialization.
            var processTaskViewModel = processTaskList!.Where(x => x.Id == e).First()!;
            if (processTaskViewModel.IsLastStep)
            {
                // lastStep follows the currently selected task.
                lastStep = true;
            }
            else
            {
                lastStep = false;
                // If the newly chosen task has no responsible-actor list, processActorList keeps
                // the actors of the earlier task.
                processTaskResponsibleActorList = processTaskViewModel.ProcessTaskResponsibleActors;
                if (processTaskResponsibleActorList != null)
                {
                    processActorList = new List<ProcessActorViewModel>();
                    foreach (var item in processTaskResponsibleActorList)
                    {
                        processActorList.Add(item.ProcessActor!);
                    }
                }
            }

            dataItem.EndPointProcessTaskID = processTaskViewModel.Id;
            stepAllowAction = processTaskViewModel.ActionType;
        }

        /// <summary>
        /// Runs the data-annotation rules registered by the DataAnnotationsValidator in the form.
        /// It needs OnInitializedAsync to have created editContext.
        /// </summary>
        public bool Validate()
        {
            return editContext!.Validate();
        }
        /// <summary>
        /// Applies the same attachment filter as HandleValidSubmit without raising OnValidSubmit.
        /// It also maps an empty endpointUserId to null before returning the model instance itself.
        /// </summary>
        public WorkOrderViewModel GetData()
        {
            //*************append deleted and new files ******************
              if (fileAttachments != null)
            {
                IList<AttachmentData> list = new List<AttachmentData>();
                foreach (var attachmentData in fileAttachments)
                {
                    if (attachmentData.Status != AttachmentStatusEnum.Unchanged ||
                        !string.IsNullOrEmpty(attachmentData.Data))
                    {
                        list.Add(attachmentData);
                    }
                }

                dataItem.FileAttachments = null;

                if (list.Count > 0)
                {
                    dataItem.FileAttachments = new List<AttachmentData>();
                }

                foreach (var attachmentData in list)
                {
                    dataItem.FileAttachments!.Add(attachmentData);
                }
            }

            //*****************************
            dataItem.EndPointUserId = endpointUserId == Guid.Empty ? null : endpointUserId;
            return dataItem;
        }

        public bool GetIsLastStep()
        {
            return lastStep;
        }

        public byte GetStepAction()
        {
            return stepAllowAction;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing is rendered while the model is null, for example after a null task entry
            // during initialization.
            if (dataItem == null)
            {
                return;
            }

            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "EditContext", editContext);
            builder.AddAttribute(2, "enctype", "multipart/form-data");
            // The EditForm calls HandleValidSubmit only on successful validation, and an invalid
            // submit shows an error toast instead.
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () =>
            {
                ToastService.ShowError(SystemMessages.Message9004, "", null);
            }));
            // The EditContext argument is ignored, and the form body is built by BuildFormContent,
            // which continues the sequence numbers from 6.
            builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildFormContent(formBuilder)));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Hooks data annotations into the EditContext, so Validate and the form submit check
            // the model's attributes.
            builder.OpenComponent<DataAnnotationsValidator>(6);
            builder.CloseComponent();

            builder.OpenComponent<InputListAttachment>(7);
            // Starts from the attachments already on the model, which is null for a new order.
            builder.AddAttribute(8, "DataItems", dataItem?.FileAttachments);
            builder.AddAttribute(9, "Label", DataDictionary.SelectFile);
            builder.AddAttribute(10, "SelectMessage", DataDictionary.SelectFile);
            builder.AddAttribute(11, "AttachmentSettings", WebAppSetting.WorkOrderSettings.FileAttachments);
            builder.AddAttribute(12, "AttachmentType", AttachmentFileTypeEnum.File);
            // Storing the reported list here is what HandleValidSubmit and GetData later filter.
            builder.AddAttribute(13, "AttachmentListChanged", EventCallback.Factory.Create<List<AttachmentData>>(this, e =>
            {
                fileAttachments = e;
            }));
            // Keying on the attachment list reference makes Blazor recreate the attachment control
            // whenever the model's FileAttachments is replaced, rather than updating it in place.
            builder.SetKey(dataItem?.FileAttachments);
            builder.CloseComponent();

            // Save and cancel buttons appear only when EnableInsert is set. Without them, the
            // parent saves through Validate and GetData.
            if (EnableInsert)
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "box-command");
                builder.OpenComponent<AvSaveButton>(16);
                builder.AddAttribute(17, "SaveMode", FormMode);
                builder.CloseComponent();
                builder.OpenComponent<AvCancelLinkButton>(18);
                builder.AddAttribute(19, "NavigateUrl", IndexNavigateUrl);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

    }
}
