using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.Client.Component.Core.Toast
{
    /// <summary>
    /// How one toast looks: heading, message, the level's base class with any extra classes, its
    /// icon, whether it shows a countdown bar, and what a click on it does.
    /// </summary>
    public class ToastSettings
    {
        public ToastSettings(string heading, RenderFragment message, string baseClass, string? additionalClasses, string iconClass, bool showProgressBar, Action onClick)
        {
            Heading = heading;
            Message = message;
            BaseClass = baseClass;
            AdditionalClasses = additionalClasses;
            IconClass = iconClass;
            ShowProgressBar = showProgressBar;
            OnClick = onClick;
        }

        public string Heading { get; set; }
        public RenderFragment Message { get; set; }
        public string BaseClass { get; set; }
        public string? AdditionalClasses { get; set; }
        public string IconClass { get; set; }
        public bool ShowProgressBar { get; set; }
        public Action OnClick { get; set; }
    }
}
