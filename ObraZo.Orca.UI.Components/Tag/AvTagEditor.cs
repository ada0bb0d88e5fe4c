/*
 * Collects tags one at a time from a text box and keeps them as one comma-joined string in
 * TagsData, reporting each change to the parent through TagsDataChanged. Ctrl+Enter or the add
 * button runs UpdateTag, which validates the typed text and appends it. AvTagView draws the list
 * with remove buttons and hands each removal back through OnDataItemRemoved.
 */
using ObraZo.Orca.Assistant;
using ObraZo.Orca.UI.Common.Resource;
using ObraZo.Orca.UI.Common.Skin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ObraZo.Orca.UI.Components.Tag
{
	/// <summary>
	/// AvTagEditor 
	/// </summary>
	public class AvTagEditor : ComponentBase
	{
		/// <summary>
		/// Set id
		/// </summary>
		[Parameter] public string Id { get; set; } = Utilities.GetSmallUniqueId();
		/// <summary>
		/// Set the componnet title
		/// </summary>
		[Parameter] public string Title { get; set; } = DataDictionary.Tags;
		/// <summary>
		/// Set the minimun lenght of tag
		/// </summary>
		[Parameter] public int MinimumTagLength { get; set; } = 2;
        /// <summary>
        /// Set the maximun number of tags
        /// </summary>
        [Parameter] public int MaxLength { get; set; } = 0;
		/// <summary>
		/// Set css class to viewer component
		/// </summary>
		[Parameter] public string? ViewCssClass { get; set; }
		/// <summary>
		/// Set tags, use comma ',' delimited to separate items
		/// </summary>
		[Parameter] public string? TagsData { get; set; }
		/// <summary>
		/// Returns the tags
		/// </summary>
		[Parameter] public EventCallback<string> TagsDataChanged { get; set; }


		/// <summary>
		/// Text in the input box; oninput rewrites it on each keystroke, and UpdateTag trims it and
		/// clears it after a successful add.
		/// </summary>
		private string? tag;
		/// <summary>
		/// Validation text shown while non-empty; only a successful add clears it.
		/// </summary>
		private string? message;

		/// <summary>
		/// A plain Enter does nothing; Ctrl is required, as the button's tooltip hints.
		/// </summary>
		protected async Task KeyHandler(KeyboardEventArgs e)
        {
            if (e.CtrlKey)
            {
                if (e.Code == "Enter" || e.Code == "NumpadEnter")
                {
                    await UpdateTag();
                }
            }
        }

        protected async Task OnAddClick(MouseEventArgs e) => await UpdateTag();

        /// <summary>
        /// Takes the joined string AvTagView built after a removal and forwards it unchanged to the
        /// parent.
        /// </summary>
        protected async Task OnDataItemRemoved(string newTags)
        {
            TagsData = newTags;
            await TagsDataChanged.InvokeAsync(TagsData);
        }

        /// <summary>
        /// Null or empty input is ignored, then the trimmed text is checked for length and for an
        /// exact, case-sensitive match with existing items. Example: TagsData "a,bc" and input " de
        /// " give "de", which passes the default minimum of 2, so TagsData becomes "a,bc,de".
        /// </summary>
        private async Task UpdateTag()
        {
            if (!string.IsNullOrEmpty(tag))
            {
                tag = tag.Trim();
                if (tag.Length >= MinimumTagLength)
                {
                    if (!string.IsNullOrWhiteSpace(TagsData))
                    {
                        if (!TagsData.Split(',').Contains(tag))
                        {
                            TagsData += $",{tag}";
                            tag = "";
                            message = "";
                            await TagsDataChanged.InvokeAsync(TagsData);
                        }
                        else if (tag.Length > 0)
                        {
                            // A duplicate leaves the text in the box and neither TagsData nor the
                            // parent changes.
                            message = DataDictionary.Duplicate;
                        }
                    }
                    else
                    {
                        TagsData = tag;
                        tag = "";
                        message = "";
                        await TagsDataChanged.InvokeAsync(TagsData);
                    }
                }
                else
                {
                    // Fills the {0} and {1} placeholders of the length message with
                    // DataDictionary.Tags and MinimumTagLength.
                    message = DataDictionary.MinLength.Replace("{0}", DataDictionary.Tags).Replace("{1}", MinimumTagLength.ToString());
                }
            } 
        }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "label");
			builder.AddAttribute(1, "for", Id);
			builder.AddContent(2, Title);
			builder.CloseElement();
			builder.AddMarkupContent(3, "\r\n");
			builder.OpenElement(4, "div");
			builder.AddAttribute(5, "class", "input-group mb-1");
			builder.OpenElement(6, "input");
			builder.AddAttribute(7, "id", Id);
			builder.AddAttribute(8, "type", "text");
			builder.AddAttribute(9, "class", "form-control");
			builder.AddAttribute(10, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, KeyHandler));
			builder.AddAttribute(11, "value", BindConverter.FormatValue(tag));
			// Each input event writes into tag, and naming "value" as the updated attribute keeps
			// the rendered value in step with tag.
			builder.AddAttribute(12, "oninput", EventCallback.Factory.CreateBinder(this, value => tag = value, tag));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.AddMarkupContent(13, "\r\n    ");
			builder.OpenElement(14, "button");
			builder.AddAttribute(15, "class", "btn btn-outline-secondary");
			builder.AddAttribute(16, "title", "CTRL+Enter");
			builder.AddAttribute(17, "type", "button");
			builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddClick));
			builder.AddMarkupContent(19, "<i class=\"bi-plus\"></i>");
			builder.CloseElement();
			builder.CloseElement();
			if (!string.IsNullOrEmpty(message))
			{
				builder.OpenElement(20, "div");
				builder.AddAttribute(21, "class");
				builder.AddContent(22, message);
				builder.CloseElement();
			}
			// AvTagView splits on its default comma, the same delimiter used here.
			builder.OpenComponent<AvTagView>(23);
			builder.AddAttribute(24, "CssClass", ViewCssClass);
			builder.AddAttribute(25, "DataItem", TagsData);
			builder.AddAttribute(26, "DataItemChanged", EventCallback.Factory.Create<string>(this, OnDataItemRemoved));
			builder.AddAttribute(27, "ShowRemove", true);
			builder.AddAttribute(28, "RemoveButtonTheme", ThemeTypeEnum.Light);
			builder.CloseComponent();
		}
    }
}
