/*
 * Realm-persisted form of DatoInicial, keyed by IdRegional, so there is at most one row per
 * IdRegional.
 */
using Realms;

namespace CylaNo.Models
{
    public class DatoInicialRealm : RealmObject
    {
        [PrimaryKey]
        [Preserve]
        public int IdRegional { get; set; }

        [Preserve]
        public int IdPersonal { get; set; }

        [Preserve]
        public bool IsAdmin { get; set; }
    }
}
