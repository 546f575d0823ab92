/*
 * Plain list entry that pairs a numeric IdLista with its Descripcion text.
 */
namespace CylaNo.Models
{
    public class Lista
    {
        public int IdLista { get; set; }
        public string Descripcion { get; set; }
    }
}
