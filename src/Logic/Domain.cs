/*
 * Wraps a character to read its "domain_address" value as a string.
 */
namespace Logic
{
    // 玩家的领地
    public class Domain
    {
        private Char owner;

        public Domain(Char owner)
        {
            this.owner = owner;
        }

        public string GetDomainAddress()
        {
            return owner.Query<string>("domain_address");
        }
    }
}
