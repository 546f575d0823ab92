/*
 * Realm-persisted FichaTecnicaGeneral keyed by IdFichaTecnicaGeneral; IdComponente is an ordinary
 * field, and GetHashCode returns the key, so rows with the same key hash alike.
 */
using Realms;

namespace CylaNo.Models
{
    public class FichaTecnicaGeneralRealm : RealmObject
    {
        [PrimaryKey]
        [Preserve]
        public int IdFichaTecnicaGeneral { get; set; }
        [Preserve]
        public int IdComponente { get; set; }

        [Preserve]
        public string NombreFichaTecnica { get; set; }

        [Preserve]
        public string SiglaFichaTecnica { get; set; }

        public override int GetHashCode() => IdFichaTecnicaGeneral;
    }
}
