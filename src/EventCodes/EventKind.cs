/*
 * Names the events that licensing can raise; only evaluation expiry exists.
 */
namespace EventCodes
{
    internal enum EventKind
    {
        EvaluationExpired
    }
}
