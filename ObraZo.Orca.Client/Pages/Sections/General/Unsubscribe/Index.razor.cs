/*
 * Lets a visitor confirm an unsubscribe request that is identified by query-string values. The
 * page first shows a prompt with an Accept button. Pressing it calls ProfileService with the
 * encrypted id when the type is "2", and the boolean result decides which message appears after
 * the click re-renders the page.
 */
using ObraZo.Orca.Client.Component.Core.PageHeader;
using ObraZo.Orca.Client.Services.Auth;
using ObraZo.Orca.Translation;
using ObraZo.Orca.UI.Components.Button;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Pages.Sections.General.Unsubscribe
{

    [Route("/unsubscribe")]
    public class Index : ComponentBase
    {

        #region Properties

        /// <summary>
        /// Read from the "t" query parameter and compared as the strings "1" and "2" in both the
        /// handler and the render tree.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "t")]
        public string Type { get; set; }

        /// <summary>
        /// Passed to ProfileService exactly as received from the "id" query parameter.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "id")]
        public string EncryptedId { get; set; }

        [Parameter]
        [SupplyParameterFromQuery(Name = "ct")]
        public string ContentType { get; set; }

        /// <summary>
        /// Starts false, so the prompt shows on first render; only a true result from
        /// ProfileService sets it.
        /// </summary>
        private bool isUnsubscribe { get; set; }

        [Inject]
        private ProfileService ProfileService { get; set; }

        #endregion

        #region Method

        private async Task HandleUnsubscribeAsync()
        {
            // Only "2" reaches the service; any other value, null included, leaves isUnsubscribe
            // unchanged, so the prompt stays.
            switch (Type)
            {
                case "2":
                    isUnsubscribe = await ProfileService.UnsubscribeEmailAsync(EncryptedId);
                    break;
            }
        }

        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-lg pos-relative");
            builder.OpenComponent<GuestPageHeaderDefault>(2);
            builder.AddAttribute(3, "PageTitle", DataDictionary.Unsubscribe);
            builder.CloseComponent();
            // Until the call succeeds, the confirmation text and the Accept button are rendered.
            if (!isUnsubscribe)
            {
                builder.OpenElement(4, "div");
                builder.OpenElement(5, "h1");
                builder.AddContent(6, SystemMessages.Message2019);
                builder.CloseElement();
                builder.AddMarkupContent(7, "\r\n            ");
                builder.OpenComponent<AvButton>(8);
                // Creating the callback with this page as receiver makes Blazor re-render once the
                // async handler finishes, which swaps the prompt for a success message.
                builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<EventArgs>(this, HandleUnsubscribeAsync));
                builder.AddAttribute(10, "Text", Buttons.Accept);
                builder.CloseComponent();
                builder.CloseElement();
            }
            // The success text depends on both the result and Type: "1" shows the newsletter
            // message, and "2" shows the system-email message.
            if (isUnsubscribe && Type == "1")
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "alert alert-success");
                builder.AddContent(13, DataDictionary.UnsubscribeNewsletter);
                builder.CloseElement();
            }
            if (isUnsubscribe && Type == "2")
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "alert alert-success");
                builder.AddContent(16, DataDictionary.UnsubscribeSystemEmail);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        #endregion
    }
}
