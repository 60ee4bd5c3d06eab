namespace WeldeLor.Interfaces.Utils
{
    /// <summary>
    /// Collects keyed batches and hands on the latest value per key.
    /// </summary>
    public interface ITransactionAggregatorService<TKey, TValue>
    {
    }
}
