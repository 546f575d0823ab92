/*
 * A Realm-persisted Vano record with the same stored fields as VanoLista.
 */
using Realms;

namespace CylaNo.Models
{
    public class VanoRealm : RealmObject
    {
        /// <summary>
        /// Realm keeps at most one object for each IdVano value.
        /// </summary>
        [PrimaryKey]
        public int IdVano { get; set; }
        public string Matricula { get; set; }
        public int IdLinea { get; set; }
        public string Longitud { get; set; }
        public int Orden { get; set; }
        public string CoordenadasS { get; set; }
        public string CoordenadasW { get; set; }
        public string TipoTerna { get; set; }
        public string TipoEstructura { get; set; }
        public string ModeloEstructura { get; set; }
        public int NroCadenas { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Altitude { get; set; }
        public override int GetHashCode()
        {
            // The hash is the id itself: IdVano 42 hashes to 42, so records with equal ids always
            // share a hash.
            return IdVano;
        }
    }
}
