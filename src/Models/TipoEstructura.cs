/*
 * A plain structure-type model holding a numeric id and a description.
 */
namespace CylaNo.Models
{
    public class TipoEstructura
    {
        public int IdTipoEstructura { get; set; }

        public string Descripcion { get; set; }
    }
}
