using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Alert
{
    /// <summary>
    /// Bootstrap alert box with an optional heading. A removable alert stays removed until the
    /// component is created again.
    /// </summary>
    public partial class AvAlert : ComponentBase
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public bool IsRemovable { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private string themeCssClass = "";
        private bool isRemoved;

        protected override void OnParametersSet()
        {
            Theme ??= SkinHelper.GetDefaultTheme();
            themeCssClass = SkinHelper.GetThemeClassByThemeType(Theme.Value);
        }

        private void HandleRemove()
        {
            isRemoved = true;
        }
    }
}
