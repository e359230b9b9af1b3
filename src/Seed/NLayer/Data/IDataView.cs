/*
 * Read access to the entities of one type, filtered by an expression predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using VallaLio.Seed.NLayer.Domain;

namespace VallaLio.Seed.NLayer.Data
{
    public interface IDataView<T, TKey> where T : Entity<TKey>
    {
        IEnumerable<T> Query(Expression<Func<T, bool>> filter);
    }
}
