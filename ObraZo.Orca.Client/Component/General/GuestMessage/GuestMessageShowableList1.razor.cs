/*
 * Renders a read-only list of guest messages. Each message becomes a card showing the sender name,
 * the creation date and time, the subject and the body. Below these comes a nested box with the
 * response date, time and text. Nothing is rendered when DataItems is null.
 */
using ObraZo.Orca.ViewModels.General.GuestMessage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ObraZo.Orca.Client.Component.General.GuestMessage;

public class GuestMessageShowableList1 : ComponentBase
{
    [Parameter] public List<GuestMessageViewModel> DataItems { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null list renders nothing, while an empty list still renders the outer div with no
        // cards inside.
        if (DataItems == null)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "my-4");

        // Every iteration reuses sequence numbers 2–34, which Blazor allows inside a loop. No key
        // is set, so when the list changes, cards are matched to items by position.
        foreach (var message in DataItems)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "box mb-2 p-1 box-round shadow");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "bg-light p-1");
            // Only fixed icon markup goes through AddMarkupContent. Message fields use AddContent,
            // which renders them as text rather than HTML.
            builder.AddMarkupContent(6, "<i class=\"bi-person-fill ml-2\"></i>");
            builder.AddContent(7, message.PersonalName);
            builder.AddMarkupContent(8, " <i class=\"bi-calendar mx-2\"></i>");
            builder.AddContent(9, message.CreateDatePersian);
            builder.AddMarkupContent(10, " <i class=\"bi-clock mx-2\"></i>");
            builder.AddContent(11, message.CreateTime);
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "p-2 mr-1");

            builder.OpenElement(14, "h3");
            builder.AddAttribute(15, "class", "txt-2x");
            builder.AddMarkupContent(16, "<i class=\"bi-chat-dots ml-2\"></i>");
            builder.AddContent(17, message.MessageSubject);
            builder.CloseElement();

            builder.OpenElement(18, "p");
            builder.AddContent(19, message.MessageBody);
            builder.CloseElement();

            // The response box is rendered for every message. When a message has no response, its
            // date, time and text simply render empty.
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "mt-3 mx-2 mx-sm-4");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "box mb-2 p-1 box-round");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "bg-light p-1");
            builder.AddMarkupContent(26, "<i class=\"bi-calendar mx-2\"></i>");
            builder.AddContent(27, message.ResponseDatePersian);
            builder.AddMarkupContent(28, " <i class=\"bi-clock mx-2\"></i>");
            builder.AddContent(29, message.ResponseTime);
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "p-2 mr-1");
            builder.AddMarkupContent(32, "<h4 class=\"txt-lg\"><i class=\"bi-chat-dots-fill ml-2\"></i></h4>");
            builder.OpenElement(33, "p");
            builder.AddContent(34, message.ResponseMessageBody);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
