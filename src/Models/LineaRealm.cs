/*
 * Stores a line in Realm keyed by IdLinea, and GetHashCode returns that key, so objects with the
 * same IdLinea hash alike.
 */
namespace CylaNo.Models
{
    using Realms;

    public class LineaRealm : RealmObject
    {
        [PrimaryKey]
        public int IdLinea { get; set; }
        public string Nombre { get; set; }
        public string Matricula { get; set; }
        public int IdRegional { get; set; }
        public string Sigla { get; set; }

        public override int GetHashCode()
        {
            return this.IdLinea;
        }
    }
}
