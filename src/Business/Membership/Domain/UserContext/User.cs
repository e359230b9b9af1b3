/*
 * A user keyed by Guid whose auth values start as an empty list, so they can be read or added to
 * without a null check.
 */
using System;
using System.Collections.Generic;
using VallaLio.Business.Membership.Domain.AuthMethodContext;
using VallaLio.Seed.NLayer.Domain;

namespace VallaLio.Business.Membership.Domain.UserContext
{
    public class User : Entity<Guid>
    {
        public ICollection<AuthMethodValue> AuthValues { get; set; } = new List<AuthMethodValue>();
    }
}
