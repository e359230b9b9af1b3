/*
 * Immutable message and code pair with value equality, declared as a record.
 */
namespace VallaLio.Seed.Validator
{
    public record InvalidItem(string Message, string Code);
}
