/*
 * Optional-value contract; None's Value throws, so callers test HasValue before reading Value.
 */
namespace Common.Contracts
{
    public interface IOption<TValue>
    {
        bool HasValue { get; }

        TValue Value { get; }
    }
}
