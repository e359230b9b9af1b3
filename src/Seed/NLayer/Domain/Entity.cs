/*
 * Base for stored entities, carrying an Id of the chosen key type.
 */
namespace VallaLio.Seed.NLayer.Domain
{
    public abstract class Entity<TKey>
    {
        public TKey Id { get; set; }
    }
}
