using ObraZo.Orca.UI.Common.Resource;
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Button
{
    /// <summary>
    /// Link variant of the view button; AvLinkButton throws if NavigateUrl is empty, so callers
    /// must pass one.
    /// </summary>
    public partial class AvViewLinkButton : ComponentBase
    {
        [Parameter]
        public string NavigateUrl { get; set; }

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
        public EventCallback OnClick { get; set; }

        private string text = DataDictionary.View;

        protected override void OnParametersSet()
        {
            // Same default as AvButton's View mode.
            Theme ??= ThemeTypeEnum.Info;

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
