/*
 * Declares Website, Article and Video; Website is the default value.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum ContentTypeEnum
{
    Website,
    Article,
    Video,
}
