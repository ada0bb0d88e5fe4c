using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Accordion
{
    /// <summary>
    /// Container of AvAccordionTab items. Unless MultiOpenTab is set, opening one tab closes the
    /// others.
    /// </summary>
    public partial class AvAccordion : ComponentBase
    {
        [Parameter]
        public ThemeTypeEnum? Theme { get; set; }

        [Parameter]
        public TabSeperatorEnum TabSeperator { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public bool ShowHeader { get; set; }

        [Parameter]
        public string HeaderTitle { get; set; }

        [Parameter]
        public string HeaderCssClass { get; set; }

        [Parameter]
        public bool MultiOpenTab { get; set; }

        /// <summary>
        /// Added to every tab's title, before the tab's own TitleCssClass.
        /// </summary>
        [Parameter]
        public string TabsTitleCssClass { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private readonly List<AvAccordionTab> tabs = new();
        private string themeCssClass = "";

        /// <summary>
        /// Classes the tabs put on their item box: the theme background, and no border when tabs
        /// have no separator line.
        /// </summary>
        internal string TabCssClass { get; private set; } = "";

        protected override void OnParametersSet()
        {
            themeCssClass = Theme == null ? "" : "bg-" + SkinHelper.GetThemeClassByThemeType(Theme.Value);
            TabCssClass = $"{themeCssClass} {(TabSeperator == TabSeperatorEnum.None ? "border-0" : "")}".Trim();
        }

        internal void AddTab(AvAccordionTab tab) => tabs.Add(tab);

        internal void RemoveTab(AvAccordionTab tab) => tabs.Remove(tab);

        internal void TabOpened(AvAccordionTab openedTab)
        {
            if (MultiOpenTab)
                return;

            foreach (var tab in tabs)
            {
                if (tab != openedTab)
                    tab.Close();
            }
        }
    }
}
