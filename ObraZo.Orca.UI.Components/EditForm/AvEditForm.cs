/*
 * Runs an EditContext form and keeps a draft of its model in browser localStorage or
 * sessionStorage under the form's Id. OnParametersSet requires exactly one of Model and
 * EditContext and settles the context that BuildRenderTree cascades. After the first render, a
 * stored draft with the same FormMode and key value is looked up. In Insert mode a spinner shows,
 * then, after StateDelayLoad ms, a dialog whose answer loads or deletes the draft. A saver timer
 * then writes the model every StateSaverInterval ms. A handled valid submit deletes the draft, and
 * Dispose stops both timers.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Waiting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using System.Threading.Tasks;
using Timer = System.Timers.Timer;

namespace ObraZo.Orca.UI.Components.EditForm;

public class AvEditForm : ComponentBase, IDisposable
{
    #region [- Parameters -]

    [Parameter]
    public string Id { get; set; }

    /// <summary>
    /// Unmatched attributes are added before id and onsubmit, so those two override any same-named
    /// entry here.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    [Parameter]
    public EditContext? EditContext { get; set; }

    [Parameter]
    public object? Model { get; set; }
    /// <summary>
    /// LocalStorage maps to localStorage; every other value maps to sessionStorage.
    /// </summary>
    [Parameter]
    public StorageType StorageType { get; set; }

    [Parameter]
    public RenderFragment<EditContext>? ChildContent { get; set; }

    /// <summary>
    /// Saved with each draft; a draft is offered or restored only to a form in the same mode.
    /// </summary>
    [Parameter]
    public FormEditorModeEnum FormMode { get; set; }

    /// <summary>
    /// Timer interval send request after delay for check exist save data
    /// </summary>
    [Parameter]
    public int StateDelayLoad { get; set; } = 2000;

    /// <summary>
    /// Timer interval for save state data in storage
    /// </summary>
    [Parameter]
    public int StateSaverInterval { get; set; } = 5000;

    /// <summary>
    /// Model Key Column for saved state in storage 
    /// By default Id field is Key Column
    /// </summary>
    [Parameter]
    public string KeyFieldName { get; set; } = nameof(StateData.Id);

    /// <summary>
    /// Exclusive with OnValidSubmit and OnInvalidSubmit. When this is set, no built-in validation
    /// runs and the draft is not cleared on submit.
    /// </summary>
    [Parameter]
    public EventCallback<EditContext> OnSubmit { get; set; }

    [Parameter]
    public EventCallback<EditContext> OnValidSubmit { get; set; }

    [Parameter]
    public EventCallback<EditContext> OnInvalidSubmit { get; set; }

    /// <summary>
    /// We cache a single EditContext per declared Model value
    /// </summary>
    private readonly Func<Task> _handleSubmitDelegate;
    private EditContext _fixedEditContext;
    /// <summary>
    /// System.Timers timers fire on thread-pool threads, so their handlers marshal rendering
    /// through InvokeAsync.
    /// </summary>
    private Timer saveDatatimer;
    private Timer loadDataTimer;
    /// <summary>
    /// Captured during the first render; the load timer starts only after that, so the dialog
    /// exists when the timer fires.
    /// </summary>
    private AvConfirmationDialog avConfirmationDialog;
    /// <summary>
    /// Shows the linear spinner while a draft waits for the user's decision; StartSaverTimer clears
    /// it.
    /// </summary>
    private bool showLoading;
    #endregion

    /// <summary>
    /// Storage is reached by invoking the browser's getItem, setItem and removeItem through names
    /// such as "localStorage.getItem".
    /// </summary>
    [Inject] private IJSRuntime JsRuntime { get; set; }

    private DateTime lastSavedData;

    public AvEditForm()
    {
        // Created once so every render hands the same delegate to onsubmit and the diff sees no
        // changed attribute.
        _handleSubmitDelegate = HandleSubmitAsync;
    }

    /// <summary>
    /// The draft key is Id, which falls back to the model type's name. Forms of the same model type
    /// without an Id therefore share one draft, and the id attribute already rendered stays null
    /// until the next render.
    /// </summary>
    protected override async void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            // if Id is null allocate by Value.Name for create unique Id element.
            if (this.Id == null)
                this.Id = Model != null ? Model.GetType().Name : _fixedEditContext.Model.GetType().Name;

            // Update EditFrom If User Request edit Data
            if (FormMode == FormEditorModeEnum.Edit)
            {
                // Edit mode restores saved input of the same record right away, without asking.
                if (await IsExistSavedData())
                    await LoadData();
                // The saver starts after a possible restore, so the first save already holds the
                // restored values.
                StartSaverTimer();

            }
            // Ask about update Form on New Request if Exist Saved Data In Storage
            else if (FormMode == FormEditorModeEnum.Insert && await IsExistSavedData())
            {
                showLoading = true;
                await InvokeAsync(StateHasChanged);
                // If StateDelayLoad is zero or negative, no dialog appears, the spinner stays, and
                // no saver timer is started.
                StartLoadTimer();
            }
            else
            {
                // With no matching draft, autosave starts at once.
                StartSaverTimer();
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The region's sequence number is the context's hash code. A replaced EditContext changes
        // it, so the renderer rebuilds the form subtree instead of reusing children tied to the
        // old context.
        builder.OpenRegion(_fixedEditContext.GetHashCode());

        builder.OpenElement(0, "form");
        builder.AddMultipleAttributes(1, AdditionalAttributes);
        builder.AddAttribute(2, "id", this.Id);
        builder.AddAttribute(3, "onsubmit", _handleSubmitDelegate);

        if (showLoading)
        {
            builder.OpenComponent<AvSpinner>(4);
            builder.AddAttribute(5, nameof(AvSpinner.SpinnerType), SpinnerTypeEnum.LinearWating);

            builder.CloseComponent();
        }

        builder.OpenComponent<CascadingValue<EditContext>>(6);
        // Descendants receive the context once and do not track later changes; the region above is
        // what brings a new context to them.
        builder.AddAttribute(7, nameof(CascadingValue<EditContext>.IsFixed), true);
        builder.AddAttribute(8, nameof(CascadingValue<EditContext>.Value), _fixedEditContext);
        builder.AddAttribute(9, nameof(CascadingValue<EditContext>.ChildContent), ChildContent?.Invoke(_fixedEditContext));
        builder.CloseComponent();

        builder.CloseElement();

        builder.CloseRegion();

        // The dialog sits in a second region after the form, outside the form element.
        builder.OpenRegion(_fixedEditContext.GetHashCode() + 1);

        builder.OpenComponent<AvConfirmationDialog>(0);
        builder.AddAttribute(1, nameof(AvConfirmationDialog.OnConfirm), EventCallback.Factory.Create(this, OnConfirmLoad));
        builder.AddAttribute(2, nameof(AvConfirmationDialog.OnCancel), EventCallback.Factory.Create(this, OnCacelLoad));
        builder.AddAttribute(3, nameof(AvConfirmationDialog.Title), DataDictionary.RecycleSavedData);
        builder.AddAttribute(4, nameof(AvConfirmationDialog.ChildContent), (RenderFragment)(builder2 =>
        {
            // Evaluated when the dialog renders, so it shows the time last read by
            // IsExistSavedData.
            builder2.AddContent(0, string.Format(DataDictionary.RecycleConfirmation, lastSavedData.GetRelativeTime()));
        }));

        builder.AddComponentReferenceCapture(5, instance =>
        {
            this.avConfirmationDialog = (AvConfirmationDialog)instance;
        });
        builder.CloseComponent();

        builder.CloseRegion();
    }

    /// <summary>
    /// A new context is built the first time, whenever an EditContext parameter is supplied, and
    /// when the Model reference changes. Re-renders with the same Model keep the existing context
    /// and its validation state. Example: a parent that assigns a new model object gets a new
    /// context, a new region hash and a rebuilt form.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (EditContext != null && Model != null)
        {
            throw new InvalidOperationException("EditForm requires a Model parameter, or an EditContext parameter, but not both.");
        }

        if (EditContext == null && Model == null)
        {
            throw new InvalidOperationException("EditForm requires either a Model parameter, or an EditContext parameter, please provide one of these.");
        }

        if ((OnSubmit.HasDelegate) && (OnValidSubmit.HasDelegate || OnInvalidSubmit.HasDelegate))
        {
            throw new InvalidOperationException(
                $"When supplying an {nameof(OnSubmit)} parameter to EditForm, " +
                $"do not also supply {nameof(OnValidSubmit)} or {nameof(OnInvalidSubmit)}.");
        }

        // If EditEdit is not set and also Mode is not equal then assign new value
        if ((_fixedEditContext == null || EditContext != null || Model != _fixedEditContext.Model))
        {
            // we don't rebuild a new EditContext each time as pressing Enter can trigger a new render. See https://github.com/dotnet/aspnetcore/issues/28507
            _fixedEditContext = EditContext ?? new EditContext(Model);
        }
    }

    private async Task HandleSubmitAsync()
    {
        if (OnSubmit.HasDelegate)
        {
            // When using OnSubmit<T>, the developer is responsible for triggering any validation manually.
            // So we don't perform any built-in validation, and they don't receive any InvokeAsync argument.
            await OnSubmit.InvokeAsync(_fixedEditContext);
        }
        else
        {
            var isValid = _fixedEditContext.Validate();
            if (isValid)
            {
                if (OnValidSubmit.HasDelegate)
                {
                    await OnValidSubmit.InvokeAsync(_fixedEditContext);
                    //If form submit successful Clear All Saved And Temp State Data In Form
                    saveDatatimer?.Stop();
                    // With a valid form but no OnValidSubmit handler, this branch is skipped and
                    // saving continues.
                    await ClearState();
                }

            }
            else
            {
                if (OnInvalidSubmit.HasDelegate)
                {
                    await OnInvalidSubmit.InvokeAsync(_fixedEditContext);
                }
            }
        }
    }

    /// <summary>
    /// The timer repeats by default; the handler stops it after showing the dialog.
    /// </summary>
    private void StartLoadTimer()
    {
        if (StateDelayLoad > 0)
        {
            loadDataTimer = new Timer();
            loadDataTimer.Interval = StateDelayLoad;
            loadDataTimer.Elapsed += FirsLoadData_Timeout;
            loadDataTimer.Start();
        }

    }
    private async void FirsLoadData_Timeout(object sender, System.Timers.ElapsedEventArgs e)
    {
        await avConfirmationDialog.Show();
        await InvokeAsync(StateHasChanged);
        loadDataTimer?.Stop();

    }
    /// <summary>
    /// Autosave starts only after the answer, so the draft is not overwritten by the blank model
    /// while the dialog is open.
    /// </summary>
    private async Task OnConfirmLoad()
    {
        // If do load save data
        await LoadData();
        avConfirmationDialog.Hide();
        await InvokeAsync(StateHasChanged);
        StartSaverTimer();
    }

    /// <summary>
    /// Once the draft is deleted, the next saver tick writes the current form as a new draft.
    /// </summary>
    private async Task OnCacelLoad()
    {
        //remove saved data and clear from left pane list
        await ClearState();
        avConfirmationDialog.Hide();
        StartSaverTimer();

    }

    /// <summary>
    /// getItem returns null for a missing key, which arrives here as a null string and yields null.
    /// </summary>
    private async Task<StateData?> LoadFromStorage()
    {
        var savedFormModel = await JsRuntime.InvokeAsync<string>($"{GetSelectedStorageType()}.getItem", this.Id);

        if (savedFormModel is not null)
            return JsonSerializer.Deserialize<StateData>(savedFormModel);

        return null;
    }

    /// <summary>
    /// A draft saved under another FormMode is ignored. Values are copied into the existing model
    /// object rather than replacing it, so the EditContext and bound inputs keep the same instance.
    /// </summary>
    public async Task LoadData()
    {
        Type modelType = EditContext?.Model.GetType() ?? Model.GetType();

        // load from local storage
        var loadedFormState = await LoadFromStorage();

        object loadedModel = null;

        if (loadedFormState is not null && loadedFormState.FormMode == this.FormMode)
        {
            if (Model is not null)
            {
                loadedModel = JsonSerializer.Deserialize(loadedFormState.Data, modelType);
                Copy(loadedModel, Model);
                await InvokeAsync(StateHasChanged);
            }

            else
            {
                loadedModel = JsonSerializer.Deserialize(loadedFormState.Data, modelType);
                Copy(loadedModel, _fixedEditContext.Model);
                await InvokeAsync(StateHasChanged);
            }

        }

    }

    /// <summary>
    /// Properties are matched by name and exact type. Each property of the first argument is copied
    /// onto the matching property of the second when either value is non-null. The context is told
    /// the field changed, so validation and bound inputs pick it up.
    /// </summary>
    public void Copy(object savedFormModel, object currentFormModel)
    {
        var currentModelProps = savedFormModel.GetType().GetProperties();
        var loadedModelProps = currentFormModel.GetType().GetProperties();

        foreach (var currentProp in currentModelProps)
        {
            foreach (var loadedProp in loadedModelProps)
            {
                if (currentProp.Name == loadedProp.Name)
                {
                    if (currentProp.PropertyType == loadedProp.PropertyType)
                    {
                        var loadedValue = loadedProp.GetValue(currentFormModel);
                        var currentValue = currentProp.GetValue(savedFormModel);

                        if (loadedValue is not null || currentValue is not null)
                        {
                            // Copy value from loaded Model
                            loadedProp.SetValue(currentFormModel, currentValue);

                            // update editContext
                            var fieldIdentifier = new FieldIdentifier(currentFormModel, loadedProp.Name);
                            _fixedEditContext.NotifyFieldChanged(fieldIdentifier);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when a draft exists, its FormMode matches, and its key field text equals
    /// the current model's. Example: with KeyFieldName Id, a new Insert model with Id 0 matches any
    /// Insert draft whose Id is also 0. lastSavedData is set whenever a draft exists, even on a
    /// mismatch.
    /// </summary>
    public async Task<bool> IsExistSavedData()
    {
        bool retVal = false;
        var savedFormModel = await JsRuntime.InvokeAsync<string>($"{GetSelectedStorageType()}.getItem", this.Id);

        if (savedFormModel is not null)
        {
            var loadedFormState = JsonSerializer.Deserialize<StateData>(savedFormModel);
            lastSavedData = loadedFormState.LastSaved;

            if (loadedFormState.FormMode == this.FormMode)
            {
                Type modelType = EditContext?.Model.GetType() ?? Model.GetType();
                // Data was written with default values omitted, so properties absent from the JSON
                // keep the model type's own defaults here.
                var loadedModel = JsonSerializer.Deserialize(loadedFormState.Data, modelType);

                // Check if form data is same as local storage then return true otherwise false
                if (GetKeyFieldValue(loadedModel) == GetKeyFieldValue(_fixedEditContext.Model))
                {
                    retVal = true;
                }
            }

        }

        return retVal;
    }


    /// <summary>
    /// A StateSaverInterval of zero or less disables autosave. The spinner flag is cleared either
    /// way and disappears on the next render.
    /// </summary>
    private void StartSaverTimer()
    {
        showLoading = false;

        if (StateSaverInterval > 0)
        {
            saveDatatimer = new Timer();
            saveDatatimer.Interval = StateSaverInterval;
            saveDatatimer.Elapsed += Timer_Elapsed;
            saveDatatimer.Start();
        }

    }

    /// <summary>
    /// The timer does not await this handler, so each tick's save runs independently of the others.
    /// </summary>
    private async void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        // Get Model from Editform or from Form
        try
        {
            await SaveState();
        }
        catch (JSDisconnectedException)
        {
            // The client is not connected; the next tick saves again.
        }
    }

    public async Task SaveState()
    {
        var currentModel = Model ?? _fixedEditContext.Model;

        // The record's Id holds the model's key value, while the storage key is the form Id.
        // Default values are left out of the model JSON, and the all-Unicode encoder keeps
        // non-ASCII text unescaped. That JSON is nested as a string inside the serialized record,
        // and LastSaved uses local time.
        StateData loadState = new StateData
        {
            Id = GetKeyFieldValue(currentModel),
            FormMode = this.FormMode,

            Data = JsonSerializer.Serialize(currentModel, new JsonSerializerOptions
            {
                WriteIndented = false,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
                Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
            }),

            LastSaved = DateTime.Now

        };

        await JsRuntime.InvokeVoidAsync($"{GetSelectedStorageType()}.setItem", this.Id, loadState.Serialize());
    }

    public async Task ClearState()
    {
        await JsRuntime.InvokeVoidAsync($"{GetSelectedStorageType()}.removeItem", this.Id);

    }

    /// <summary>
    /// Scans public properties for an exact, case-sensitive name match. Example: Id 42 gives "42";
    /// a null value or no matching property gives an empty string.
    /// </summary>
    private string GetKeyFieldValue(object? obj)
    {
        var retVal = "";

        var properties = obj.GetType().GetProperties();

        foreach (var property in properties)
        {
            if (property.Name == KeyFieldName)
            {
                retVal = Convert.ToString(property.GetValue(obj, null));
                break;
            }
        }

        return retVal;

    }

    private string GetSelectedStorageType() => this.StorageType == StorageType.LocalStorage ? "localStorage" : "sessionStorage";

    /// <summary>
    /// Stopping and dropping both timers ends autosave and the delayed dialog; the disposing flag
    /// is not consulted.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        saveDatatimer?.Stop();
        saveDatatimer = null;

        loadDataTimer?.Stop();
        loadDataTimer = null;
    }

    /// <summary>
    /// Blazor calls this when the component leaves the render tree, because the class implements
    /// IDisposable.
    /// </summary>
    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

}
