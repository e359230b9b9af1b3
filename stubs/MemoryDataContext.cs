// Stand-in for the membership host's data context: keeps entities in memory and answers Query by applying the filter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using VallaLio.Business.Membership.Domain.AuthMethodContext;
using VallaLio.Business.Membership.Domain.UserContext;
using VallaLio.Seed.NLayer.Data;
using VallaLio.Seed.NLayer.Domain;

namespace Stubs
{
    public class MemoryDataContext : IDataContext
    {
        private readonly List<object> entities = new List<object>();

        public void Save(User user)
        {
            foreach (AuthMethodValue value in user.AuthValues)
            {
                value.UserId = user.Id;
            }

            this.entities.Remove(user);
            this.entities.Add(user);
            this.entities.AddRange(user.AuthValues.Except(this.entities));
        }

        public IDataView<T, TKey> GetView<T, TKey>() where T : Entity<TKey>
        {
            return new MemoryDataView<T, TKey> { Items = this.entities.OfType<T>() };
        }

        private class MemoryDataView<T, TKey> : IDataView<T, TKey> where T : Entity<TKey>
        {
            public IEnumerable<T> Items { get; set; }

            public IEnumerable<T> Query(Expression<Func<T, bool>> filter)
            {
                return this.Items.Where(filter.Compile());
            }
        }
    }
}
