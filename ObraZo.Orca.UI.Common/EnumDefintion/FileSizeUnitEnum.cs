namespace ObraZo.Orca.UI.Common.EnumDefintion;

/// <summary>
/// The unit the attachment size limits in the settings are written in.
/// </summary>
public enum FileSizeUnitEnum
{
    Byte,
    KiloByte,
    MegaByte,
}
