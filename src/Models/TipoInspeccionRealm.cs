/*
 * An inspection type stored in Realm and keyed by its id, which also serves as its hash code.
 */
using Realms;

namespace CylaNo.Models
{
    public class TipoInspeccionRealm : RealmObject
    {
        [PrimaryKey]
        public int IdTipoInspeccion { get; set; }

        public string Nombre { get; set; }

        public override int GetHashCode()
        {
            return IdTipoInspeccion;
        }
    }
}
