/*
 * Selectable photo formats, valued 0 to 5 in declaration order.
 */
namespace CyreDor.Models.Enums
{
    public enum PhotoFormat
    {
        Format100,
        Format155,
        Format320,
        Format600,
        Format1024,
        Format1600
    }
}
