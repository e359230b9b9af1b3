/*
 * Hands out a typed, queryable view for any Entity subtype.
 */
using VallaLio.Seed.NLayer.Domain;

namespace VallaLio.Seed.NLayer.Data
{
    public interface IDataContext
    {
        IDataView<T, TKey> GetView<T, TKey>() where T : Entity<TKey>;
    }
}
