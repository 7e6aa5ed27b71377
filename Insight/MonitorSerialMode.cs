/*
 * Defines a two-value mode, calculation or data, and nothing else.
 */
namespace Insight
{
    enum MonitorSerialMode { calculation, data };
}
