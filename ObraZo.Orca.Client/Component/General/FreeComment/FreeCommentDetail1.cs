/*
 * Renders one comment as a boxed card: a light header row with the author name, the
 * CreateDatePersian date and the time, then the comment text. OnParametersSet resets the reply and
 * then calls ShowReply, which picks the first item of DataItem.Replies. When that reply has
 * comment text, it is drawn inside the same box as an indented reply under a Reply label. The card
 * reads DataItem directly, so the parameter must be set before it renders.
 */
using ObraZo.Orca.Translation;
using ObraZo.Orca.ViewModels.General.FreeComment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
#pragma warning disable S4487
#pragma warning disable CS1998
#pragma warning disable CS8618

namespace ObraZo.Orca.Client.Component.General.FreeComment;

public class FreeCommentDetail1 : ComponentBase
{
    #region Properties

    private FreeCommentData repyItem { set; get; }

    #endregion

    #region Parameter

    /// <summary>
    /// متغیر
    /// </summary>
    [Parameter] public FreeCommentViewModel DataItem { set; get; }

    /// <summary>
    /// رویداد
    /// </summary>
    [Parameter] public EventCallback Show { set; get; }

    #endregion


    #region Events

    /// <summary>
    /// The reply is set again each time parameters are set, so a reused instance shows the reply of
    /// the current DataItem.
    /// </summary>
    protected override void OnParametersSet()
    {
        //Init
        repyItem = new FreeCommentData();

        //rep
        ShowReply();
    }

    #endregion

    #region Method

    /// <summary>
    /// Replies must not be null here, or the count check throws. With no replies, repyItem stays as
    /// the empty FreeCommentData from OnParametersSet.
    /// </summary>
    protected void ShowReply()
    {
        if (DataItem.Replies.Count > 0)
            repyItem = DataItem.Replies.FirstOrDefault();
    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer box stays open until the end of the method, so the optional reply sits inside
        // the same box as the comment.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "box mb-2 p-1");

        builder.OpenElement(2, "div");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row mx-0 bg-light");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-12 col-sm-10");
        builder.AddMarkupContent(7, "<i class=\"bi-person ml-2\"></i>");
        builder.AddContent(8, DataItem.PersonalName);
        // The markup strings carry whitespace before each icon, so the name, date and time do not
        // run together in the header.
        builder.AddMarkupContent(9, "\r\n                <i class=\"bi-calendar mx-2\"></i>");
        builder.AddContent(10, DataItem.CreateDatePersian);
        builder.AddMarkupContent(11, "\r\n                <i class=\"bi-clock mx-2\"></i>");
        builder.AddContent(12, DataItem.CreateTime);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(13, "\r\n        ");

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "p-2 mr-1");
        builder.AddMarkupContent(16, "<i class=\"bi-chat-fill ml-2\"></i>");
        builder.AddContent(17, DataItem.Comment);
        builder.CloseElement();

        builder.CloseElement();

        // The null-conditional covers a null first element returned by FirstOrDefault. With no
        // replies, whether the box shows depends on the Comment of the new FreeCommentData set in
        // OnParametersSet.
        if (repyItem?.Comment != null)
        {
            builder.OpenElement(18, "label");
            builder.AddContent(19, DataDictionary.Reply);
            builder.AddContent(20, ":");
            builder.CloseElement();

            builder.AddMarkupContent(21, "\r\n        ");

            // The reply box is indented with mr-3 and uses a left-pointing chat icon, which sets
            // it apart from the comment above.
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "box mr-3");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "row bg-light mx-0");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-12 col-sm-11 mr-3");
            builder.AddMarkupContent(28, "<i class=\"bi-person ml-2\"></i>");
            builder.AddContent(29, repyItem.PersonalName);
            builder.AddMarkupContent(30, "\r\n                    <i class=\"bi-calendar mx-2\"></i>");
            builder.AddContent(31, repyItem.CreateDatePersian);
            builder.AddMarkupContent(32, "\r\n                    <i class=\"bi-clock mx-2\"></i>");
            builder.AddContent(33, repyItem.CreateTime);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(34, "\r\n            ");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "p-2 mr-1");
            builder.AddMarkupContent(37, "<i class=\"bi-chat-left-fill ml-2 mr-3\"></i>");
            builder.AddContent(38, repyItem.Comment);
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    #endregion
}
