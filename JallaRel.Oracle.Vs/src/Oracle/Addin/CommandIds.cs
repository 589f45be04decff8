/*
 * Holds the two numeric identifiers the package binds to menu handlers.
 */
namespace JallaRel.Oracle.Addin
{
    internal static class CommandIds
    {
        public const uint OpenCommandId =
            40976u;

        public const uint ConfigCommandId =
            40992u;
    }
}
