/*
 * Builds an empty university request model on init and binds it to an EditContext; on submit it
 * validates that model and either passes it to the parent through OnValidSubmit or shows an error
 * toast and stops the registration button's progress.
 */
#nullable enable

using ObraZo.Orca.Client.Infrastructure.Toast;
using ObraZo.Orca.UI.Components.Button;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.Custom.UniversityRequest;

namespace ObraZo.Orca.Client.Component.Custom.UniversityRequest;

public partial class UniversityRequestForm2 : ComponentBase
{
  private EditContext editContext = null!;
  [Inject]
  public IToastService ToastService { get; set; } = null!;

  private AvButton avButtonRequestRegistration = null!;

  private UniversityRequestViewModel EditorDataItem { get; set; } = null!;

  [Parameter]
  public EventCallback<UniversityRequestViewModel> OnValidSubmit { get; set; }

  protected override async Task OnInitializedAsync()
  {
    EditorDataItem = new UniversityRequestViewModel();
    // The EditContext wraps the same instance that is later submitted.
    editContext = new EditContext(EditorDataItem);
  }
  protected async Task HandleSubmit()
  {
    if (editContext.Validate())
    {
      // Progress is not stopped on this path; StopProgress is public, so a caller can end it.
      await OnValidSubmit.InvokeAsync(EditorDataItem);
    }
    else
    {
      ToastService.ShowError(SystemMessages.Message9004, "", null!);
      StopProgress();
    }
  }

  public void StopProgress()
  {
    avButtonRequestRegistration.StopProgress(false);
  }
}
