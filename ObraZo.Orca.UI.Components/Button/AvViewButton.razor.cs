using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Button
{
    /// <summary>
    /// View button: a localized caption, an eye icon and the view theme, handed to AvButton.
    /// </summary>
    public partial class AvViewButton : ComponentBase
    {
        private string text = DataDictionary.View;
        private readonly string title = DataDictionary.View;
        private readonly string iconCssClass = "bi-eye";

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public SizeEnum Size { get; set; }

        [Parameter]
        public bool FullWidth { get; set; }

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public bool IconOnly { get; set; } = false;

        [Parameter]
        public string CallbackUrl { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnClick { get; set; }

        protected override void OnParametersSet()
        {
            // Same default as AvButton's View mode.
            Theme ??= ThemeTypeEnum.Info;

            // The title keeps the caption, so an icon-only button still has its tooltip.
            if (IconOnly)
            {
                Size = SizeEnum.ExTraSmall;
                text = "";
                FullWidth = false;
            }
            base.OnParametersSet();
        }
    }
}
