/*
 * A structure type stored in Realm and keyed by its id, which is also its hash code.
 */
using Realms;

namespace CylaNo.Models
{
    public class TipoEstructuraRealm : RealmObject
    {
        [PrimaryKey]
        public int IdTipoEstructura { get; set; }

        public string Descripcion { get; set; }

        public override int GetHashCode()
        {
            return IdTipoEstructura;
        }
    }
}
