/*
 * Two-state monitoring switch stored as int, Off zero, On one.
 */
namespace JallaRel.DbMonitor
{
    internal enum MonitorMode : int
    {
        Off = 0,
        On = 1,
    }
}
