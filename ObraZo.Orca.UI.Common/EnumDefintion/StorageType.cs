/*
 * Names the browser's two web storage areas; SessionStorage is the default.
 */
namespace ObraZo.Orca.UI.Common.EnumDefintion;

public enum StorageType
{
    SessionStorage,
    LocalStorage,
}
