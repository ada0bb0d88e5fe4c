/*
 * General kinds of user stored in one byte; None (0) is the default value.
 */
namespace ObraZo.Orca.Helpers.Enum.Auth
{
    public enum GeneralUserTypeEnum : byte
    {
        None = 0,
        Admin = 1,
        Staff = 2,
        Student = 3
    }
}
