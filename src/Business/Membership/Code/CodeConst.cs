/*
 * Holds the string codes that tag attributes and auth methods; the demo and tests send the user-id
 * code with a raw Briredex id and the key code with a stored key value.
 */
namespace VallaLio.Business.Membership.Code
{
    public static class CodeConst
    {
        public static class AuthAttribute
        {
            public static class BriredexUserId
            {
                public const string Code = "BriredexUserId";
            }

            public static class CryptoBriredexKey
            {
                public const string Code = "CryptoBriredexKey";
            }
        }

        public static class AuthMethod
        {
            public static class Briredex
            {
                public const string Code = "Briredex";
            }
        }
    }
}
