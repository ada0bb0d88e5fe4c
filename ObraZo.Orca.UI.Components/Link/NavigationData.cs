/*
 * A record of four settable strings describing one link: its title, URL, description and icon.
 */
namespace ObraZo.Orca.UI.Components.Link;

public record NavigationData
{
    public string Title { get; set; }
    public string NavigationUrl { get; set; }
    public string Description { get; set; }
    public string Icon { get; set; }
}
