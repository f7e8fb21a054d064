/*
 * Holds a two-way enum answer, with Yes as 0 and No as 1.
 */
namespace Elvera.Desktop.Gnar
{
    public enum MainPointChoice
    {
        Yes,
        No
    }
}
