/*
 * Names three design levels as int values, zero through two.
 */
namespace JallaRel.Common.Design
{
    internal enum DesignLevel : int
    {
        Low = 0,
        Normal = 1,
        High = 2,
    }
}
