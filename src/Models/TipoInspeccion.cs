/*
 * A plain inspection-type model holding a numeric id and a name.
 */
namespace CylaNo.Models
{
    public class TipoInspeccion
    {
        public int IdTipoInspeccion { get; set; }

        public string Nombre { get; set; }
    }
}
