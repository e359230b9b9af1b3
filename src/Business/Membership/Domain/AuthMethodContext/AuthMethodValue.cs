/*
 * One stored auth attribute of a user: its value, the attribute and method codes, and the owner's
 * Id.
 */
using System;
using VallaLio.Seed.NLayer.Domain;

namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    public class AuthMethodValue : Entity<int>
    {
        public string Value { get; set; }

        public string AttributeCode { get; set; }

        public string AuthMethodCode { get; set; }

        public Guid UserId { get; set; }
    }
}
