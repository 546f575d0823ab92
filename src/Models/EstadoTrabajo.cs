/*
 * Plain pair of an IdEstado and its Descripcion.
 */
namespace CylaNo.Models
{
    public class EstadoTrabajo
    {
        public int IdEstado { get; set; }

        public string Descripcion { get; set; }
    }
}
