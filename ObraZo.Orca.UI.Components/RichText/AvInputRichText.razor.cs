using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Common.Skin;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Viewer;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace ObraZo.Orca.UI.Components.RichText
{
    public partial class AvInputRichText : ComponentBase, IDisposable
    {
        /// <summary>
        /// Each instance gets its own id, so several editors can share a page.
        /// </summary>
        private readonly string uid = Utilities.GetSmallUniqueId();
        private bool isInViewMode;
        private ElementReference textareaElement;
        private string oldValue;
        private string previousValue;
        private string requiredCssClass = "";

        /// <summary>
        /// Set only by the script's Loaded callback.
        /// </summary>
        private bool isLoadedEditor = false;

        /// <summary>
        /// Set when the script could not initialize the editor.
        /// </summary>
        private bool isEditorInitFailed = false;

        [Inject]
        private IJSRuntime? JSRuntime { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [Parameter]
        public string? Id { get; set; }

        /// <summary>
        /// Gets or sets the Css class of the Textarea.
        /// </summary>
        /// <value>
        /// The Css class of the Textarea.
        /// </value>
        [Parameter]
        public string CssClass { get; set; } = "form-control";

        /// <summary>
        /// Gets or sets the Css class of the Label when <see cref="InlineMode"/> is used.
        /// </summary>
        /// <value>
        /// The Css class of the Label when <see cref="InlineMode"/> is used.
        /// </value>
        [Parameter]
        public string LabelCssClass { get; set; } = "av-inline-input";

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AvInputRichText"/> is required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if required; otherwise, <c>false</c>.
        /// </value>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AvInputRichText"/> use Inline mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Inline is used; otherwise, <c>false</c>.
        /// </value>
        [Parameter]
        public bool InlineMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what mode is used <see cref="EditorModeEnum"/>.
        /// </summary>
        /// <value>
        ///   The editor mode passed to the editor.
        /// </value>
        [Parameter]
        public EditorModeEnum EditorMode { get; set; } = EditorModeEnum.Advance;

        /// <summary>
        /// Gets or sets a value indicating whether this  <see cref="AvInputRichText"/> is disabled or readonly.
        /// </summary>
        /// <value>
        ///   <c>true</c> if disabled; otherwise, <c>false</c>.
        /// </value>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets the parameters for the data bind value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [Parameter]
        public string? Value { get; set; }

        /// <summary>
        /// Gets or sets the value changed.
        /// </summary>
        /// <value>
        /// The value changed.
        /// </value>
        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the callback raised when the Inline Mode is switched on or off.
        /// </summary>
        /// <value>
        /// The mode changed.
        /// </value>
        [Parameter]
        public EventCallback<InlineMode> OnChangeMode { get; set; }

        /// <summary>
        /// Gets or sets if the Inline Value changed.
        /// </summary>
        /// <value>
        /// The value changed.
        /// </value>
        [Parameter]
        public EventCallback<string> OnInlineValueChanged { get; set; }

        protected override void OnInitialized()
        {
            // The same Id names the textarea and addresses the editor in every interop call, so it
            // must be set before the first render.
            Id ??= "CKEditor_" + uid;

            base.OnInitialized();

            isInViewMode = InlineMode;
            oldValue = Value;
            previousValue = Value;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                try
                {
                    // The editor library is loaded before the interop script that drives it.
                    await JSRuntime.InvokeVoidAsync("loadScript", "./_content/ObraZo.Orca.UI.Components/js/ckeditor/ckeditor.js");
                    await JSRuntime.InvokeVoidAsync("loadScript", "./_content/ObraZo.Orca.UI.Components/js/ckeditor/CKEditorInterop-021405.min.js");

                    // In inline view mode no textarea is rendered yet, so init waits until
                    // LabelClicked.
                    if (!isInViewMode)
                    {
                        // The object reference lets the script call EditorDataChanged and Loaded.
                        // The mode is passed as a number.
                        await JSRuntime.InvokeVoidAsync("CKEditorInterop.init", Id, DotNetObjectReference.Create(this), (byte)EditorMode);
                    }
                }
                catch (Exception)
                {
                    // well we cannot initialize the JS plugin
                    isEditorInitFailed = true;
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        protected override async Task OnParametersSetAsync()
        {
            if (Value != previousValue)
            {
                // Recorded before the loop awaits, so a later parameter set carrying the same
                // value does not start a second push.
                previousValue = Value;

                // Repeats every millisecond until the editor has called Loaded, unless no editor
                // is shown or its init failed. Until then an update that throws is swallowed and
                // tried again, so a value set before the editor exists still reaches it.
                do
                {
                    try
                    {
                        await Task.Delay(1);
                        await Update(Value);
                    }
                    catch
                    {
                    }
                }
                while (!isLoadedEditor && !isInViewMode && !isEditorInitFailed);
            }
        }

        [JSInvokable("EditorDataChanged")]
        public async Task EditorDataChanged(string data)
        {
            // ValueChanged fires only when the editor reports text that differs from the current
            // Value.
            if (Value != data)
            {
                // Matching previousValue to the editor's text means the parent echoing it back
                // through the binding is not pushed into the editor again.
                previousValue = data;
                Value = data;

                if (IsRequired)
                {
                    // Only set while IsRequired. Until the first edit the class stays empty, and
                    // empty text gives the error class.
                    requiredCssClass = string.IsNullOrEmpty(data) ? "data-has-error" : "data-has-success";
                }

                await ValueChanged.InvokeAsync(Value);
            }
        }

        [JSInvokable("Loaded")]
        public void Loaded()
        {
            isLoadedEditor= true;
        }

        public async Task Update(string? value) => await JSRuntime.InvokeVoidAsync("CKEditorInterop.update", Id, value);

        protected async Task LabelClicked()
        {
            if (!Disabled)
            {
                isInViewMode = false;

                StateHasChanged();
                // Yields so the textarea is rendered before init looks it up by Id.
                await Task.Delay(1);

                try
                {
                    await JSRuntime.InvokeVoidAsync("CKEditorInterop.init", Id, DotNetObjectReference.Create(this), (byte)EditorMode);
                }
                catch (Exception)
                {
                    // well we cannot initialize the JS plugin
                    isEditorInitFailed = true;
                }

                await textareaElement.FocusAsync();
                await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.Off);
            }
        }

        protected async Task SaveData()
        {
            // The saved text becomes the value that a later cancel restores.
            oldValue = Value;
            isInViewMode = true;

            StateHasChanged();
            // Yields so the read-only view is rendered before the editor is destroyed.
            await Task.Delay(1);

            await JSRuntime.InvokeVoidAsync("CKEditorInterop.destroy", Id);

            await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.On);
            // Raised only on save, after the mode callback.
            await OnInlineValueChanged.InvokeAsync(Value);
        }

        protected async Task CancleEdit()
        {
            // Restores the text held when editing began or was last saved.
            Value = oldValue;
            previousValue = oldValue;
            isInViewMode = true;

            StateHasChanged();
            await Task.Delay(1);
            await JSRuntime.InvokeVoidAsync("CKEditorInterop.destroy", Id);

            await ValueChanged.InvokeAsync(Value);
            await OnChangeMode.InvokeAsync(ObraZo.Orca.UI.Common.EnumDefintion.InlineMode.On);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The editor is destroyed by Id. The call is not awaited because Dispose is
            // synchronous.
            JSRuntime.InvokeVoidAsync("CKEditorInterop.destroy", Id);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
