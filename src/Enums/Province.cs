/*
 * Lists one province, Qc, valued 1, so the default value 0 is not a member.
 */
namespace CyreDor.Enums
{
    public enum Province
    {
        Qc = 1
    }
}
