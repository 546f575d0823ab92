/*
 * A regional record stored in Realm, keyed by IdRegional.
 */
using Realms;

namespace CylaNo.Models
{
    public class RegionalRealm : RealmObject
    {
        [PrimaryKey]
        public int IdRegional { get; set; }

        public string Nombre { get; set; }

        public string Sigla { get; set; }

        /// <summary>
        /// The hash code is the primary key, so records with equal ids hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return IdRegional;
        }
    }
}
