/*
 * Wraps a password input in a Bootstrap-style input group bound through InputBase<string>. Each
 * input event passes the typed text to HandleValueChanged, which stores it as Value, refreshes the
 * required/valid class and raises ValueChanged; TryParseValueFromString accepts any string
 * unchanged. OnInitialized fixes the icon, the starting validation class and the autocomplete
 * token once.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace ObraZo.Orca.UI.Components.Input
{
	/// <summary>
	/// A component for entering passwords
	/// </summary>
	public class AvInputPassword : InputBase<string>
	{
		/// <summary>
		/// Appended after InputBase's CssClass when IsRequired: error while Value is blank, success
		/// otherwise.
		/// </summary>
		private const string cErrorClass = "data-has-error";
		private const string cSuccessClass = "data-has-success";

		/// <summary>
		/// Render tree content at the beginning of the textbox
		/// </summary>
		[Parameter]
		public RenderFragment? PrependTemplate { get; set; }

		/// <summary>
		/// enable form validation
		/// </summary>
		[Parameter]
		public bool IsRequired { get; set; } = true;

		/// <summary>
		/// Icon's CSS class at the beginning of the textbox
		/// </summary>
		[Parameter]
		public string? PrependIconCssClass { get; set; }

		/// <summary>
		/// Render tree content at the end of the textbox
		/// </summary>
		[Parameter]
		public RenderFragment? AppendTemplate { get; set; }

		/// <summary>
		/// Icon's CSS class at the end of the textbox
		/// </summary>
		[Parameter]
		public string? AppendIconCssClass { get; set; }

		/// <summary>
		/// Textbox's maximum valid input limit
		/// </summary>
		[Parameter]
		public int MaxLength { get; set; } = 64;

		/// <summary>
		/// Is an icon displayed at the end of the textbox
		/// </summary>
		[Parameter]
		public bool ShowIcon { get; set; } = true;

		/// <summary>
		/// Textbox's placeholder
		/// </summary>
		[Parameter]
		public string? PlaceHolder { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		/// <summary>
		/// for creating html `autocomplete` attribute.
		/// </summary>
		[Parameter]
		public AutoCompleteOptionEnum AutoComplete { get; set; }

		/// <summary>
		/// Both are set in OnInitialized, and the class again on each changed input; later changes
		/// to IsRequired or AutoComplete are not reflected.
		/// </summary>
		private string textboxCssClass = "";
		private string autoComplete = "";
		/// <summary>
		/// Every string is accepted as is with no validation message, so InputBase never reports a
		/// parse error for this field.
		/// </summary>
		protected override bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out string result, [NotNullWhen(false)] out string? validationErrorMessage)
		{
			result = value!;
			validationErrorMessage = null;
			return true;
		}

		protected override void OnInitialized()
		{
			if (ShowIcon)
			{
				// With ShowIcon, a caller's AppendIconCssClass is replaced by the key icon; an
				// AppendTemplate still takes precedence when rendering.
				AppendIconCssClass = "bi-key-fill";
			}

			if (IsRequired)
			{
				textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass);
			}
			else
			{
				textboxCssClass = CssClass;
			}

			// Login gets current-password, sign-up gets new-password, and any other option turns
			// autocomplete off.
			switch (AutoComplete)
			{
				case AutoCompleteOptionEnum.UsedForLogin:
					autoComplete = "current-password";
					break;
				case AutoCompleteOptionEnum.UsedForSignUp:
					autoComplete = "new-password";
					break;
				default:
					autoComplete = "off";
					break;
			}
		}

		protected async Task HandleValueChanged(ChangeEventArgs e)
		{
			// Runs on every keystroke through oninput; ValueChanged is raised only when the text
			// differs from Value.
			if (Value != e.Value.ToString())
			{
				Value = e.Value.ToString();

				if (IsRequired)
				{
					textboxCssClass = CssClass + " " + (string.IsNullOrWhiteSpace(Value) ? cErrorClass : cSuccessClass);
				}

				await ValueChanged.InvokeAsync(Value);
			}
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "input-group");
			// Templates and icons are each wrapped in an input-group-text span.
			if (PrependTemplate != null)
			{
				builder.OpenElement(2, "span");
				builder.AddAttribute(3, "class", "input-group-text");
				builder.AddContent(4, PrependTemplate);
				builder.CloseElement();
			}
			else if (!string.IsNullOrEmpty(PrependIconCssClass))
			{
				builder.OpenElement(5, "span");
				builder.AddAttribute(6, "class", "input-group-text");
				builder.OpenElement(7, "i");
				builder.AddAttribute(8, "class", PrependIconCssClass);
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.OpenElement(9, "input");
			builder.AddAttribute(10, "type", "password");
			builder.AddAttribute(11, "value", Value);
			builder.AddAttribute(12, "autocomplete", autoComplete);
			// The form-control and ltrtext classes are always present before the computed class;
			// maxlength lets the browser enforce MaxLength.
			builder.AddAttribute(13, "class", "form-control ltrtext " + textboxCssClass);
			builder.AddAttribute(14, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleValueChanged));
			builder.AddAttribute(15, "maxlength", MaxLength);
			builder.AddAttribute(16, "placeholder", PlaceHolder);
			builder.AddAttribute(17, "disabled", Disabled);
			builder.CloseElement();

			if (AppendTemplate != null)
			{
				builder.OpenElement(18, "span");
				builder.AddAttribute(19, "class", "input-group-text");
				builder.AddContent(20, AppendTemplate);
				builder.CloseElement();
			}
			else if (!string.IsNullOrEmpty(AppendIconCssClass))
			{
				builder.OpenElement(21, "span");
				builder.AddAttribute(22, "class", "input-group-text");
				builder.OpenElement(23, "i");
				builder.AddAttribute(24, "class", AppendIconCssClass);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}
}
