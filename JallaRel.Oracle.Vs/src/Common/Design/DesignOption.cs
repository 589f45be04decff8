/*
 * Names five design sizes as int values, None zero, Custom four.
 */
namespace JallaRel.Common.Design
{
    internal enum DesignOption : int
    {
        None = 0,
        Small = 1,
        Medium = 2,
        Large = 3,
        Custom = 4,
    }
}
