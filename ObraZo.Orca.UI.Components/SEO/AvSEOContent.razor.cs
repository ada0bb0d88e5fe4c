/*
 * Writes a page title and search and social-sharing head tags (description, Open Graph, Twitter
 * card, canonical link) from its parameters. OnInitialized runs first: it checks required values,
 * fills in the Title fallback, trims the title and description, and derives the canonical URL.
 * BuildRenderTree then emits a PageTitle component and a HeadContent block holding the meta and
 * link elements. Only the Twitter site tag and the canonical link are optional.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace ObraZo.Orca.UI.Components.SEO
{
    public class AvSEOContent:ComponentBase
    {
        /// <summary>
        /// The default is read when the component instance is created, so a current culture of
        /// "en-US" yields og:locale "en-US".
        /// </summary>
        [Parameter]
        public string CultureName { get; set; } = CultureInfo.CurrentCulture.Name;
        /// <summary>
        /// Maximun of 70 characters.
        /// Google SEO
        /// </summary>
        [Parameter]
        public string PageTitle { get; set; }
        [Parameter]
        public string Title { get; set; }

        /// <summary>
        ///  Maximun under 160 characters.
        /// , in length, Google SEO
        /// </summary>
        [Parameter]
        public string Description { get; set; }
        [Parameter]
        public ContentTypeEnum Type { get; set; }
        [Parameter]
        public string SiteName { get; set; }
        [Parameter]
        public string Url { get; set; }
        [Parameter]
        public string ImageUrl { get; set; }
        [Parameter]
        public string TwitterUserName { get; set; }
        [Parameter]
        public bool CreateDefaultPageTitle { get; set; } = false;


        /// <summary>
        /// Url with its query string removed; filled in OnInitialized and read by BuildRenderTree.
        /// </summary>
        private string canonicalUrl;

        /// <summary>
        /// Checks run in order and throw ArgumentException on the first empty value among SiteName,
        /// Url, ImageUrl and PageTitle. Title is copied from PageTitle before the trim, so it keeps
        /// the full text.
        /// </summary>
        protected override void OnInitialized()
        {
            if (string.IsNullOrEmpty(SiteName))
            {
                throw new ArgumentException("SiteName is Required!");
            }
            if (string.IsNullOrEmpty(Url))
            {
                throw new ArgumentException("Url is Required!");
            }
            if (string.IsNullOrEmpty(ImageUrl))
            {
                throw new ArgumentException("Image Url is Required!");
            }
            if (string.IsNullOrEmpty(PageTitle))
            {
                throw new ArgumentException("Page Title is Required!");
            }
            if (string.IsNullOrEmpty(Title))
            {
                Title = PageTitle;
            }
            // A 75-character page title is cut to its first 69 characters.
            if (PageTitle.Length > 70)
            {
                PageTitle = PageTitle.Substring(0, 69);
            }
            // A 200-character description becomes its first 156 characters plus "...", 159
            // characters in all.
            if (!string.IsNullOrEmpty(Description) && Description.Length > 160)
            {
                Description = Description.Substring(0, 156) + "...";
            }
            if (!string.IsNullOrEmpty(Url))
            {
                // "/page?id=3" gives index 5, so the canonical URL is "/page". If "?" is missing
                // (-1) or is the first character (0), the whole Url is kept.
                int index = Url.IndexOf("?");
                canonicalUrl = index > 0 ? Url.Substring(0, index) : Url;
            }

        }
        /// <summary>
        /// Every sequence number comes from the single counter seq. The lambdas capture it, so
        /// their numbers continue from its value whenever each fragment runs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var seq = 0;
            //Create Page Title
            builder.OpenComponent<PageTitle>(seq);
            // The raw name "ChildContent" is used here, while the HeadContent call below uses
            // nameof.
            builder.AddAttribute(++seq, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(++seq, (PageTitle));
            }));
            builder.CloseComponent();

            builder.OpenComponent<HeadContent>(++seq);
            builder.AddAttribute(++seq, nameof(HeadContent.ChildContent), (RenderFragment)((builder2) =>
            {

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "description");
                builder2.AddAttribute(++seq, "content", Description);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "property", "og:locale");
                builder2.AddAttribute(++seq, "content", CultureName);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "property", "og:type");
                // Emits the enum member's name as the og:type value.
                builder2.AddAttribute(++seq, "content", Type.ToString());
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "property", "og:site_name");
                builder2.AddAttribute(++seq, "content", SiteName);
                builder2.CloseElement();


                // A single meta element carries both the Twitter name and the Open Graph property,
                // sharing one content value.
                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "twitter:title");
                builder2.AddAttribute(++seq, "property", "og:title");
                builder2.AddAttribute(++seq, "content", Title);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "twitter:description");
                builder2.AddAttribute(++seq, "property", "og:description");
                builder2.AddAttribute(++seq, "content", Description);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "twitter:url");
                builder2.AddAttribute(++seq, "content", Url);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "twitter:image");
                builder2.AddAttribute(++seq, "content", ImageUrl);
                builder2.CloseElement();

                builder2.OpenElement(++seq, "meta");
                builder2.AddAttribute(++seq, "name", "twitter:card");
                // Asks for the large-image card layout, with the image taken from twitter:image
                // above.
                builder2.AddAttribute(++seq, "content", "summary_large_image");
                builder2.CloseElement();


                // twitter:site is written only when TwitterUserName is set.
                if (!string.IsNullOrEmpty(TwitterUserName))
                {
                    builder2.OpenElement(++seq, "meta");
                    builder2.AddAttribute(++seq, "name", "twitter:site");
                    builder2.AddAttribute(++seq, "content", TwitterUserName);
                    builder2.CloseElement();
                }

                // Url is required, so canonicalUrl is set by this point and the canonical link is
                // written.
                if (!string.IsNullOrEmpty(canonicalUrl))
                {
                    builder2.OpenElement(++seq, "link");
                    builder2.AddAttribute(++seq, "rel", "canonical");
                    builder2.AddAttribute(++seq, "href", canonicalUrl);
                    builder2.CloseElement();
                }

            }));

            builder.CloseComponent();

        }
    }
}
