/*
 * Shows toast notifications raised through IToastService. OnInitialized routes each OnShow event
 * to ShowToast, which builds per-level settings with BuildToastSettings, stores a ToastInstance
 * with a fresh Id and timestamp in ListOfToast and re-renders; RemoveToast and ClearToasts (on
 * navigation, if enabled) take entries out again. Each change to the list in this class runs
 * inside InvokeAsync, so it happens on the component's dispatcher. The render emits a positioned
 * container only while toasts exist and passes this instance down as a cascading value to one
 * ToastItem per toast.
 */
using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.Client.Infrastructure.Toast.Configuration;
using ObraZo.Orca.Translation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.Core.Toast
{
    public class ToastList : ComponentBase, IDisposable
    {
        [Inject]
        private IToastService ToastService { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// In this class entries are added, removed or cleared inside InvokeAsync callbacks;
        /// display order comes from TimeStamp, not from list position.
        /// </summary>
        internal List<ToastInstance> ListOfToast { get; set; } = new();
        private string PositionClass { get; set; } = string.Empty;

        [Parameter]
        public string InfoIcon { get; set; } = "bi-exclamation-circle";

        [Parameter]
        public string SuccessIcon { get; set; } = "bi-exclamation-square";

        [Parameter]
        public string WarningIcon { get; set; } = "bi-exclamation-diamond";

        [Parameter]
        public string ErrorIcon { get; set; } = "bi-exclamation-triangle";

        [Parameter]
        public string? InfoClass { get; set; }

        [Parameter]
        public string? SuccessClass { get; set; }

        [Parameter]
        public string? WarningClass { get; set; }

        [Parameter]
        public string? ErrorClass { get; set; }

        [Parameter]
        public ToastPosition Position { get; set; } = ToastPosition.TopRight;

        [Parameter]
        public int Timeout { get; set; } = 5;

        [Parameter]
        public bool RemoveToastsOnNavigation { get; set; }

        [Parameter]
        public bool ShowProgressBar { get; set; }

        protected override void OnInitialized()
        {
            // Both subscriptions are undone in Dispose; removing the LocationChanged handler there
            // is harmless even when it was never added.
            ToastService.OnShow += ShowToast;

            if (RemoveToastsOnNavigation)
            {
                NavigationManager.LocationChanged += ClearToasts;
            }

            // Position is read once here, so changing it later has no effect. Example:
            // ToastPosition.TopRight gives "av-toast-pos-topright".
            PositionClass = $"av-toast-pos-{Position.ToString().ToLower()}";
        }

        public void Dispose()
        {
            ToastService.OnShow -= ShowToast;
            NavigationManager.LocationChanged -= ClearToasts;
        }

        /// <summary>
        /// Removes the toast with the matching Id, if found.
        /// </summary>
        /// <param name="toastId">The unique identifier for the toast to be removed from the display.</param>
        public void RemoveToast(Guid toastId)
        {
            InvokeAsync(() =>
            {
                // Ids assigned in ShowToast come from Guid.NewGuid, so a match is expected to be
                // unique; SingleOrDefault would throw if two entries shared an Id.
                var itemToRemove = ListOfToast.SingleOrDefault(x => x.Id == toastId);
                ListOfToast.Remove(itemToRemove);
                StateHasChanged();
            });
        }

        private void ClearToasts(object? sender, LocationChangedEventArgs args) => InvokeAsync(() =>
        {
            ListOfToast.Clear();
            StateHasChanged();
        });

        /// <summary>
        /// Maps a level to its settings: a blank or whitespace heading falls back to that level's
        /// title from SystemMessages, and each level gets its own fixed av-toast-* class plus its
        /// optional custom class and icon parameter. A level outside the four cases throws
        /// InvalidOperationException.
        /// </summary>
        private ToastSettings BuildToastSettings(ToastLevel level, RenderFragment message, string heading, Action onclick)
            => level switch
            {
                ToastLevel.Error => new ToastSettings(string.IsNullOrWhiteSpace(heading) ? SystemMessages.ErrorTitle : heading, message, "av-toast-error", ErrorClass, ErrorIcon, ShowProgressBar, onclick),
                ToastLevel.Info => new ToastSettings(string.IsNullOrWhiteSpace(heading) ? SystemMessages.InfoTitle : heading, message, "av-toast-info", InfoClass, InfoIcon, ShowProgressBar, onclick),
                ToastLevel.Success => new ToastSettings(string.IsNullOrWhiteSpace(heading) ? SystemMessages.SuccessTitle : heading, message, "av-toast-success", SuccessClass, SuccessIcon, ShowProgressBar, onclick),
                ToastLevel.Warning => new ToastSettings(string.IsNullOrWhiteSpace(heading) ? SystemMessages.WarningTitle : heading, message, "av-toast-warning", WarningClass, WarningIcon, ShowProgressBar, onclick),
                _ => throw new InvalidOperationException()
            };

        /// <summary>
        /// The event may be raised outside the component's dispatcher, so the work is marshalled
        /// through InvokeAsync before the list is touched.
        /// </summary>
        private void ShowToast(ToastLevel level, RenderFragment message, string heading, Action onClick) => InvokeAsync(() =>
        {
            var settings = BuildToastSettings(level, message, heading, onClick);
            
            ToastInstance ins = new()
                {
                    Id = Guid.NewGuid(),
                    TimeStamp = DateTime.Now,
                    ToastSettings = settings
                };

            ListOfToast.Add(ins);
            
            StateHasChanged();
        });

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // With no toasts nothing is rendered, not even the container div.
            if (ListOfToast.Any())
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", $"av-toast-container {PositionClass}");
                __builder.OpenComponent<CascadingValue<ToastList>>(2);
                __builder.AddAttribute(3, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(this));
                __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // Oldest toasts come first because the list is sorted by TimeStamp on every
                    // render.
                    foreach (var toast in ListOfToast.OrderBy(x => x.TimeStamp))
                    {
                        __builder2.OpenComponent<ToastItem>(5);
                        __builder2.AddAttribute(6, "ToastSettings", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(toast.ToastSettings));
                        __builder2.AddAttribute(7, "ToastId", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(toast.Id));
                        __builder2.AddAttribute(8, "Timeout", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Timeout));
                        // Keying on the instance ties each ToastItem to its toast, so removing one
                        // toast does not shift component state of the others onto different
                        // entries.
                        __builder2.SetKey(toast);
                        __builder2.CloseComponent();
                    }
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }
    }
}
