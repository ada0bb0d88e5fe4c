/*
 * None, the default, makes AvAccordion give its tabs the border-0 class.
 */
namespace ObraZo.Orca.UI.Components.Accordion
{
    public enum TabSeperatorEnum
    {
        None,
        Line,
    }
}
