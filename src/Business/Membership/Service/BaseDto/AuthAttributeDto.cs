/*
 * Incoming attribute code and value pair handed to an auth plugin.
 */
namespace VallaLio.Business.Membership.Service.BaseDto
{
    public class AuthAttributeDto
    {
        public string AttributeCode { get; set; }

        public string Value { get; set; }
    }
}
