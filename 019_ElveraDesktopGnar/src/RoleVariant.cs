/*
 * Six role options, numbered in declared order from Work = 0 to Business = 5.
 */
namespace Elvera.Desktop.Gnar
{
    public enum RoleVariant
    {
        Work,
        School,
        Student,
        Other,
        Creator,
        Business,
    }
}
