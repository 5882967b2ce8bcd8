/*
 * Declares a parameterless void delegate type; no arguments reach its handlers.
 */
namespace JalneTo.Utility
{
    public delegate void NoFingerprintSensor();
}
