/*
 * Realm-persisted list entry keyed by IdLista, and its GetHashCode returns that same key value.
 */
namespace CylaNo.Models
{
    using Realms;

    public class ListaRealm : RealmObject
    {
        [PrimaryKey]
        public int IdLista { get; set; }
        public string Descripcion { get; set; }

        public override int GetHashCode()
        {
            return this.IdLista;
        }
    }
}
