/*
 * Realm-persisted component keyed by IdComponente; its hash code is that same key.
 */
using Realms;

namespace CylaNo.Models
{
    public class ComponenteRealm : RealmObject
    {
        [PrimaryKey]
        [Preserve]
        public int IdComponente { get; set; }

        [Preserve]
        public string Descripcion { get; set; }

        public override int GetHashCode() => IdComponente;
    }
}
