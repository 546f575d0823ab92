/*
 * Realm-persisted EstadoTrabajo keyed by IdEstado; its hash code is that same key.
 */
using Realms;

namespace CylaNo.Models
{
    public class EstadoTrabajoRealm : RealmObject
    {
        [Preserve]
        [PrimaryKey]
        public int IdEstado { get; set; }

        [Preserve]
        public string Descripcion { get; set; }

        public override int GetHashCode() => IdEstado;
    }
}
