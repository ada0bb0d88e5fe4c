using ObraZo.Orca.Client.Component.Core.Table;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.ViewModels.WorkFlow.Process;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.WorkFlow.Process
{
    /// <summary>
    /// The Process List 1 component.
    /// </summary>
    public class ProcessViewList1 : ComponentBase
    {
        /// <summary>
        /// A collection of the data.
        /// </summary>
        [Parameter]
        public List<ProcessViewModel> DataItems { get; set; }

        /// <summary>
        /// An Event Callback occurs when the Selected Item Id is changed.
        /// </summary>
        [Parameter]
        public EventCallback<Guid> OnSelectedItemIdChanged { get; set; }

        /// <summary>
        /// An Event Callback occurs when an item is going to be deleted.
        /// </summary>
        [Parameter]
        public EventCallback<Guid> OnItemDeleting { get; set; }

        /// <summary>
        /// An Event Callback occurs when the item is going to be edited.
        /// </summary>
        [Parameter]
        public EventCallback<Guid> OnItemEdit { get; set; }

        /// <summary>
        /// The Selected Index.
        /// </summary>
        [Parameter]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// An Event Callback occurs when the Selected Index is changed.
        /// </summary>
        [Parameter]
        public EventCallback<int> SelectedIndexChanged { get; set; }

        /// <summary>
        /// Performs the View Data.
        /// </summary>
        /// <param name="selectedId">The Guid of the Selected Id.</param>
        /// <param name="selectedIndex">The index of the Selected Index.</param>
        private async Task ViewData(Guid selectedId, int selectedIndex)
        {
            // The parent hears the new index before the selected Id, so any handler for the Id
            // already sees the updated SelectedIndex.
            await ChangeSelectedIndex(selectedIndex);
            await OnSelectedItemIdChanged.InvokeAsync(selectedId);
        }

        /// <summary>
        /// Performs the Delete Data.
        /// </summary>
        /// <param name="selectedId">The Guid of the Selected Id.</param>
        /// <param name="selectedIndex">The index of the Selected Index.</param>
        private async Task DeleteData(Guid selectedId, int selectedIndex)
        {
            // The row is marked as selected before the delete request is raised, so the parent can
            // tell which row it concerns.
            await ChangeSelectedIndex(selectedIndex);
            await OnItemDeleting.InvokeAsync(selectedId);
        }

        /// <summary>
        /// Performs the Edit Data.
        /// </summary>
        /// <param name="selectedId">The Guid of the Selected Id.</param>
        /// <param name="selectedIndex">The index of the Selected Index.</param>
        protected async Task EditData(Guid selectedId, int selectedIndex)
        {
            await ChangeSelectedIndex(selectedIndex);
            await OnItemEdit.InvokeAsync(selectedId);
        }

        /// <summary>
        /// Changes the Selected Index.
        /// </summary>
        /// <param name="selectedIndex">The index of the Selected Index.</param>
        private async Task ChangeSelectedIndex(int selectedIndex)
        {
            // The parameter is set locally so the row highlight moves at once; a parent that binds
            // SelectedIndex overwrites it on its next render.
            SelectedIndex = selectedIndex;
            await SelectedIndexChanged.InvokeAsync(SelectedIndex);
        }

        /// <summary>
        /// Builds the table of the processes.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "table-responsive");

            builder.OpenElement(2, "table");
            builder.AddAttribute(3, "class", "table table-bordered table-striped table-hover table-sm");

            builder.OpenElement(4, "thead");
            builder.AddAttribute(5, "class", "thead-light");
            builder.OpenElement(6, "tr");

            builder.OpenElement(7, "th");
            builder.AddAttribute(8, "class", "index-col");
            builder.AddContent(9, DataDictionary.Row);
            builder.CloseElement();

            builder.OpenElement(10, "th");
            builder.AddAttribute(11, "scope", "col");
            builder.AddContent(12, DataDictionary.Title);
            builder.CloseElement();

            builder.OpenElement(13, "th");
            builder.AddAttribute(14, "scope", "col");
            builder.AddContent(15, DataDictionary.OwnerRole);
            builder.CloseElement();

            // This header cell has no text; it sits above the action buttons so the column count
            // matches the body rows.
            builder.OpenElement(16, "th");
            builder.AddAttribute(17, "class", "action-col");
            builder.CloseElement();

            // Closes the header row, then the thead.
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(18, "tbody");
            // DataItems must be set before rendering; a null list throws here, while an empty list
            // renders only the header.
            for (int index = 0; index < DataItems.Count; index++)
            {
                ProcessViewModel entity = DataItems[index];
                // Copied into a per-iteration local so each row's click lambdas capture their own
                // index. If they used the loop variable, every handler would see DataItems.Count
                // after the loop ends.
                int indexId = index;

                // Sequence numbers are fixed per source position, not per row, so every TR repeats
                // the same numbers and the diff matches rows by their order in the list. Inserting
                // or removing items reuses row components by position.
                builder.OpenComponent<TR>(19);
                // Only the row whose zero-based position equals SelectedIndex is marked; an index
                // of -1 or one past the end highlights no row.
                builder.AddAttribute(20, "Selected", indexId == SelectedIndex);
                builder.AddAttribute(21, "ChildContent", (RenderFragment)(rowBuilder =>
                {
                    // Read once per row and captured by the three button handlers, which therefore
                    // pass this row's Id even if the list is replaced before the click.
                    Guid entityId = entity.Id;

                    rowBuilder.OpenElement(22, "td");
                    rowBuilder.AddAttribute(23, "class", "index-col");
                    // Row numbers are one-based for display, so the first item (index 0) shows as
                    // 1.
                    rowBuilder.AddContent(24, indexId + 1);
                    rowBuilder.CloseElement();

                    rowBuilder.OpenElement(25, "td");
                    rowBuilder.AddContent(26, entity.Title);
                    rowBuilder.CloseElement();

                    rowBuilder.OpenElement(27, "td");
                    // Category must be non-null for every item or rendering fails on this row.
                    rowBuilder.AddContent(28, entity.Category.Title);
                    rowBuilder.CloseElement();

                    rowBuilder.OpenElement(29, "td");
                    rowBuilder.AddAttribute(30, "class", "action-col");

                    rowBuilder.OpenComponent<AvViewButton>(31);
                    rowBuilder.AddAttribute(32, "IconOnly", true);
                    rowBuilder.AddAttribute(33, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => ViewData(entityId, indexId)));
                    rowBuilder.CloseComponent();

                    rowBuilder.OpenComponent<AvEditButton>(34);
                    rowBuilder.AddAttribute(35, "IconOnly", true);
                    rowBuilder.AddAttribute(36, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => EditData(entityId, indexId)));
                    rowBuilder.CloseComponent();

                    rowBuilder.OpenComponent<AvDeleteButton>(37);
                    rowBuilder.AddAttribute(38, "IconOnly", true);
                    rowBuilder.AddAttribute(39, "OnClick", EventCallback.Factory.Create<EventArgs>(this, () => DeleteData(entityId, indexId)));
                    rowBuilder.CloseComponent();

                    rowBuilder.CloseElement();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            // Closes the table, then the outer responsive wrapper div.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
