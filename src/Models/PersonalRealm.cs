/*
 * Realm-persisted staff record keyed by IdPersonal, and GetHashCode returns that key, so equal ids
 * hash alike.
 */
namespace CylaNo.Models
{
    using Realms;

    public class PersonalRealm : RealmObject
    {
        [PrimaryKey]
        public int IdPersonal { get; set; }

        public string Nombre { get; set; }

        public int IdRegional { get; set; }

        public override int GetHashCode()
        {
            return this.IdPersonal;
        }
    }
}
