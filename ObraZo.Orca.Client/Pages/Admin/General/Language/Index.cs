/*
 * Admin page that lists languages and edits them through a single embedded LanguageForm1. On
 * initialization it loads all items from LanguageService. Table and form events go to ShowItem,
 * EditItem, DeleteItem and NewItem. These set SelectedDataItem, which is bound to the form, and
 * switch the form's mode through the captured FullForm reference. The form reports its mode back
 * through OnModeChanged, and Submit uses that recorded mode to choose between insert and edit.
 * Deletion takes two steps: the id is stored and a confirmation dialog is shown, then confirming
 * deletes the item and reloads the list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObraZo.Orca.Client.Infrastructure.PageBase;
using ObraZo.Orca.ViewModels.General.Language;
using System.Collections.Generic;
using System.Linq;
using ObraZo.Orca.Client.Services.General;
using ObraZo.Orca.Helpers.Infrastructure.Attributes;
using ObraZo.Orca.Client.Component.General.Language;
using ObraZo.Orca.Client.Component.Core.NoData;
using ObraZo.Orca.Client.Component.Core.Waiting;
using ObraZo.Orca.UI.Common.EnumDefintion;
using ObraZo.Orca.UI.Components.Dialog;
using ObraZo.Orca.UI.Components.Table;
using ObraZo.Orca.UI.Components.Button;
using ObraZo.Orca.UI.Components.Viewer;
using ObraZo.Orca.Translation;
using ObraZo.Orca.Client.Layout;
using System;
using System.Threading.Tasks;

namespace ObraZo.Orca.Client.Pages.Admin.General.Language
{
    [Route("/admin/language")]
    [Roles(false)]
    [Layout(typeof(AdminLayout))]
    public class Index : AdminPage
    {
        [Inject] public LanguageService LanguageService { get; set; } = default!;
        /// <summary>
        /// Last mode reported by the form's OnModeChanged callback. Submit treats Insert as an
        /// insert and every other value as an edit.
        /// </summary>
        private FormEditorModeEnum formMode;
        /// <summary>
        /// Null until the first load finishes, which is the state in which the waiting component
        /// renders.
        /// </summary>
        private IList<LanguageViewModel>? DataItems { get; set; }
        /// <summary>
        /// Passed to the form as its DataItem. It is set by view, edit, submit and form changes,
        /// and cleared after a successful delete.
        /// </summary>
        private LanguageViewModel? SelectedDataItem { get; set; }
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is only usable after the
        /// first render.
        /// </summary>
        private LanguageForm1 FullForm { get; set; } = default!;
        /// <summary>
        /// Carries the id from DeleteItem to DeleteItemConfirmed, because the dialog's confirm
        /// callback has no argument.
        /// </summary>
        private Guid selectedIdToDelete;
        private AvConfirmationDialog DeleteConfirmation { get; set; } = default!;
        /// <summary>
        /// -1 means no row is selected. It is reset when the form clears its item, a new item
        /// starts, or a delete finishes or is cancelled.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// DataItems stays null until GetAllItems completes, so any render in the meantime shows
        /// the waiting component.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetAllItems();
        }


        /// <summary>
        /// Receives the item the form pushes back. A null item clears the selection and also resets
        /// the row index.
        /// </summary>
        protected void FormDataItemChanged(LanguageViewModel? e)
        {
            if (e == null)
            {
                selectedIndex = -1;
            }
            SelectedDataItem = e;
        }

        /// <summary>
        /// Loads a fresh copy by id rather than using the row object. The form's mode is not
        /// changed here.
        /// </summary>
        protected async Task ShowItem(Guid Id)
        {
            SelectedDataItem = await LanguageService!.GetByIdAsync(Id);
        }

        /// <summary>
        /// SelectedDataItem is left untouched here. formMode changes only if the form raises
        /// OnModeChanged for the new mode.
        /// </summary>
        protected async Task NewItem()
        {
            await FullForm.ChangeMode(FormEditorModeEnum.Insert);
            selectedIndex = -1;
        }

        protected async Task EditItem(Guid Id)
        {
            SelectedDataItem = await LanguageService!.GetByIdAsync(Id);
            // Requests a re-render so the loaded item reaches the form's DataItem parameter ahead
            // of the switch to Edit.
            StateHasChanged();
            await FullForm.ChangeMode(FormEditorModeEnum.Edit);
        }

        protected async Task DeleteItem(Guid Id)
        {
            selectedIdToDelete = Id;
            await DeleteConfirmation.Show();
        }

        protected async Task DeleteItemConfirmed()
        {
            // The list is reloaded and the selection cleared only when the service reports
            // success. The dialog is hidden in both cases.
            if (await LanguageService.DeleteAsync(selectedIdToDelete))
            {
                await GetAllItems();
                SelectedDataItem = null;
                selectedIndex = -1;
            }
            DeleteConfirmation.Hide();
        }


        /// <summary>
        /// Closes the dialog without touching selectedIdToDelete.
        /// </summary>
        protected void CancelDelete()
        {
            selectedIndex = -1;
            DeleteConfirmation.Hide();
        }

        /// <summary>
        /// A non-null result from the service counts as success. Only then does the form return to
        /// View and the list reload. Otherwise the form stays in its current mode.
        /// </summary>
        protected async Task Submit(LanguageViewModel e)
        {
            SelectedDataItem = e;
            if (formMode == FormEditorModeEnum.Insert)
            {
                if (await LanguageService!.InsertAsync(SelectedDataItem) != null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetAllItems();
                }
            }
            else
            {
                if (await LanguageService!.EditAsync(SelectedDataItem) != null)
                {
                    await FullForm.ChangeMode(FormEditorModeEnum.View);
                    await GetAllItems();
                }
            }
        }

        /// <summary>
        /// Replaces the whole list and requests a render. It is called after initialization, a
        /// successful delete, and a successful insert or edit.
        /// </summary>
        private async Task GetAllItems()
        {
            DataItems = await LanguageService!.GetAsync();
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed per position so Blazor's diffing can match frames between
        /// renders. Gaps in the numbering are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "page-title");
            builder.OpenElement(4, "h1");
            builder.AddMarkupContent(5, "<i class=\"bi-list me-2 ctx-brand1\"></i>");
            builder.AddContent(6, DataDictionary.Language);
            builder.CloseElement();
            builder.OpenElement(8, "p");
            builder.AddContent(9, DataDictionary.LanguageDesc);
            builder.CloseElement();
            builder.CloseElement();

            // The form is rendered regardless of the list state, so FullForm is captured on the
            // first render.
            builder.OpenComponent<LanguageForm1>(11);
            builder.AddAttribute(12, "DataItem", SelectedDataItem);
            builder.AddAttribute(13, "DataItemChanged", EventCallback.Factory.Create<LanguageViewModel>(this, FormDataItemChanged));
            builder.AddAttribute(14, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
            builder.AddAttribute(15, "OnValidSubmit", EventCallback.Factory.Create<LanguageViewModel>(this, Submit));
            // Records the form's current mode for Submit.
            builder.AddAttribute(16, "OnModeChanged", EventCallback.Factory.Create<FormEditorModeEnum>(this, (FormEditorModeEnum e) => { formMode = e; }));
            builder.AddComponentReferenceCapture(17, component => FullForm = (LanguageForm1)component);
            builder.CloseComponent();

            // Three states: null shows waiting, an empty list shows the no-data notice, otherwise
            // the table appears with the new-item header.
            if (DataItems != null)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "av-data-list mt-3");

                builder.OpenComponent<AvTableHeader>(20);
                builder.AddAttribute(21, "ChildContent", new RenderFragment(headerBuilder =>
                {
                    headerBuilder.OpenComponent<AvNewButton>(22);
                    headerBuilder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<EventArgs>(this, NewItem));
                    headerBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                if (DataItems.Count > 0)
                {
                    builder.OpenComponent<AvTable<LanguageViewModel>>(24);
                    // ToList hands the table a new list object on each render.
                    builder.AddAttribute(25, "DataItems", DataItems.ToList());
                    builder.AddAttribute(26, "OnItemView", EventCallback.Factory.Create<Guid>(this, ShowItem));
                    builder.AddAttribute(27, "OnItemEdit", EventCallback.Factory.Create<Guid>(this, EditItem));
                    builder.AddAttribute(28, "OnItemDeleting", EventCallback.Factory.Create<Guid>(this, DeleteItem));
                    builder.AddAttribute(29, "HeaderTemplate", new RenderFragment(headBuilder =>
                    {
                        headBuilder.OpenComponent<AvTableHead>(30);
                        headBuilder.AddAttribute(31, "Text", DataDictionary.Name);
                        headBuilder.CloseComponent();
                        headBuilder.OpenComponent<AvTableHead>(33);
                        headBuilder.AddAttribute(34, "Text", DataDictionary.NativeName);
                        headBuilder.CloseComponent();
                        headBuilder.OpenComponent<AvTableHead>(36);
                        headBuilder.AddAttribute(37, "Text", DataDictionary.IsRTL);
                        headBuilder.CloseComponent();
                    }));
                    // Builds one row per language with name, native name and a centered RTL flag.
                    builder.AddAttribute(38, "ItemTemplate", new RenderFragment<LanguageViewModel>(language => rowBuilder =>
                    {
                        rowBuilder.OpenComponent<AvTableCol>(39);
                        rowBuilder.AddAttribute(40, "Text", language.Name);
                        rowBuilder.CloseComponent();
                        rowBuilder.OpenComponent<AvTableCol>(42);
                        rowBuilder.AddAttribute(43, "Text", language.NativeName);
                        rowBuilder.CloseComponent();
                        rowBuilder.OpenComponent<AvTableCol>(45);
                        rowBuilder.AddAttribute(46, "CssClass", "center");
                        rowBuilder.AddAttribute(47, "ChildContent", new RenderFragment(cellBuilder =>
                        {
                            cellBuilder.OpenComponent<AvBooleanView>(48);
                            cellBuilder.AddAttribute(49, "Value", language.IsRTL);
                            cellBuilder.CloseComponent();
                        }));
                        rowBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<NoDataDefault>(50);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<WaitingDefault>(51);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog sits outside the container div. Its cancel handler only hides it.
            builder.OpenComponent<AvConfirmationDialog>(53);
            builder.AddAttribute(54, "OnConfirm", EventCallback.Factory.Create(this, DeleteItemConfirmed));
            builder.AddAttribute(55, "OnCancel", EventCallback.Factory.Create(this, () => { DeleteConfirmation.Hide(); }));
            // Title and body text come from SystemMessages.
            builder.AddAttribute(56, "Title", SystemMessages.Message2001Title);
            builder.AddAttribute(57, "ChildContent", new RenderFragment(contentBuilder =>
            {
                contentBuilder.AddContent(58, SystemMessages.Message2001);
            }));
            builder.AddComponentReferenceCapture(59, component => DeleteConfirmation = (AvConfirmationDialog)component);
            builder.CloseComponent();
        }

    }
}
