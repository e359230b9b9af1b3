/*
 * Links a user to an external Briredex account through a hashed user id stored as an auth value.
 * AuthUser hashes the incoming id and finds the owning user, while ApplyAuthMethod links, relinks
 * or unlinks an account depending on which of the plain id and stored key attributes it receives.
 * Both paths use one private lookup that reads auth values, then users, from the passed data
 * context. GetUser is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VallaLio.Business.Membership.Code;
using VallaLio.Business.Membership.Domain.UserContext;
using VallaLio.Business.Membership.Service.BaseDto;
using VallaLio.Seed.Cryptography;
using VallaLio.Seed.NLayer.Data;
using VallaLio.Seed.NLayer.Domain;
using VallaLio.Seed.NLayer.ExceptionHandling;
using VallaLio.Seed.Validator;

namespace VallaLio.Business.Membership.Domain.AuthMethodContext
{
    public class SolveViaMethod : IAuthMethodPluginService
    {
        #region IAuthMethodPluginService implementation

        public User AuthUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context)
        {
            // The plain Briredex id is hashed before lookup, so it is matched against the stored
            // hashed key.
            string cryptoKey = Crypto.GetHash(authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.BriredexUserId.Code))?.Value);

            User user = this.UserByCryptoBriredexUserId(cryptoKey, context);

            // A missing key and an unknown key end the same way, with a business-rules error coded
            // InvalidUserName.
            if (user == null)
            {
                throw new BusinessRulesException("No se encuentra el usuario.", "InvalidUserName");
            }

            return user;
        }

        public User GetUser(ICollection<AuthAttributeDto> authAttributeData, IDataContext context)
        {
            // Always throws, so callers must use AuthUser to resolve users for this method.
            throw new NotSupportedException();
        }

        public void ApplyAuthMethod(ICollection<AuthAttributeDto> authAttributeData, User user, IDataContext context)
        {
            AuthAttributeDto briredexUserIdAttData = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.BriredexUserId.Code));
            AuthAttributeDto cryptoBriredexKeyAttData = authAttributeData.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoBriredexKey.Code));

            List<InvalidItem> invalidItems = new List<InvalidItem>();

            // Nothing happens when neither attribute arrives, or when only the stored key arrives
            // and it already holds the unlinked marker.
            if (briredexUserIdAttData != null || (cryptoBriredexKeyAttData != null && cryptoBriredexKeyAttData.Value != "Desvinculated account."))
            {
                // This branch links or relinks: there is no stored key yet, or it holds the
                // unlinked marker.
                if (cryptoBriredexKeyAttData == null || cryptoBriredexKeyAttData.Value == "Desvinculated account.")
                {
                    //Vinculación
                    string cryptoKey = Crypto.GetHash(briredexUserIdAttData?.Value);

                    User userByCryptoKey = this.UserByCryptoBriredexUserId(cryptoKey, context);

                    // The user's existing key record is fetched so a relink can overwrite its
                    // value in place.
                    AuthMethodValue authMethod = user.AuthValues.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoBriredexKey.Code));

                    if (userByCryptoKey != null)
                    {
                        // A conflict exists only when the hashed id already belongs to a different
                        // user; a match with this same user passes.
                        if (!string.IsNullOrEmpty(briredexUserIdAttData?.Value?.Trim()) && userByCryptoKey.Id != user.Id)
                        {
                            invalidItems.Add(new InvalidItem("Ya existe una cuenta vinculada a este usuario de Briredex.", "CryptoBriredexKeyRepeated"));
                        }
                    }

                    if (userByCryptoKey == null)
                    {
                        // A blank id is reported only when no user matched its hash.
                        if (string.IsNullOrWhiteSpace(briredexUserIdAttData?.Value))
                        {
                            invalidItems.Add(new InvalidItem("El Id de usuario de Briredex no puede estar vacío", "BriredexKeyCantBeEmpty"));
                        }
                    }

                    // Validation errors are gathered and thrown together before the user is
                    // changed.
                    if (invalidItems.Any())
                    {
                        throw new BusinessRulesException(invalidItems);
                    }

                    // With no stored key sent, a new key record is added under the Briredex
                    // method.
                    if (cryptoBriredexKeyAttData == null)
                    {
                        user.AuthValues.Add(new AuthMethodValue
                        {
                            Value = cryptoKey,
                            AttributeCode = CodeConst.AuthAttribute.CryptoBriredexKey.Code,
                            AuthMethodCode = CodeConst.AuthMethod.Briredex.Code
                        });
                    }
                    else if (cryptoBriredexKeyAttData.Value == "Desvinculated account.")
                    {
                        //Volver a vincular la cuenta
                        authMethod.Value = cryptoKey;
                    }
                    else
                    {
                        throw new Exception("Operación no permitida");
                    }
                }
                else if (cryptoBriredexKeyAttData != null && briredexUserIdAttData == null && cryptoBriredexKeyAttData.Value != "Desvinculated account.")
                {
                    //Para unlink la cuenta
                    User userByCryptoKey = this.UserByCryptoBriredexUserId(cryptoBriredexKeyAttData.Value, context);
                    // Unlinking happens only if the stored key resolves to this same user;
                    // otherwise the call silently does nothing.
                    if (userByCryptoKey != null && userByCryptoKey.Id == user.Id)
                    {
                        // The record is kept and its value set to the marker, so a later link
                        // takes the relink path and overwrites it.
                        user.AuthValues.FirstOrDefault(r => r.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoBriredexKey.Code)).Value = "Desvinculated account.";
                    }
                }
                else
                {
                    // Reached when both the plain id and a live stored key are sent together,
                    // which is rejected.
                    throw new Exception("Operación no permitida");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the key record first by case-insensitive value, then loads its user by id.
        /// </summary>
        private User UserByCryptoBriredexUserId(string cryptoKey, IDataContext context)
        {
            IDataView<AuthMethodValue, int> authMethodDataView = context.GetView<AuthMethodValue, int>();
            AuthMethodValue authValue = authMethodDataView.Query(av => av.AttributeCode.Equals(CodeConst.AuthAttribute.CryptoBriredexKey.Code) && av.Value.Equals(cryptoKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (authValue == null)
            {
                return null;
            }

            IDataView<User, Guid> userDataView = context.GetView<User, Guid>();
            // Can still return null if no user has the record's UserId.
            return userDataView.Query(r => r.Id == authValue.UserId).FirstOrDefault();
        }

        #endregion
    }
}
