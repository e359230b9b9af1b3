/*
 * Contract for an auth-method plugin that reads and links users through an IDataContext.
 */
using System.Collections.Generic;
using VallaLio.Business.Membership.Domain.UserContext;
using VallaLio.Business.Membership.Service.BaseDto;
using VallaLio.Seed.NLayer.Data;

namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    public interface IAuthMethodPluginService
    {
        /// <summary>
        /// The tests expect the linked user back, or a BusinessRulesException coded InvalidUserName
        /// for an unknown id.
        /// </summary>
        User AuthUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context);

        User GetUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context);

        /// <summary>
        /// Changes user.AuthValues in place, and callers save the user afterwards.
        /// </summary>
        void ApplyAuthMethod(ICollection<AuthAttributeDto> authAttributeData, User user, IDataContext context);
    }
}
