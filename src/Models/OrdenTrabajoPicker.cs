/*
 * Pairs an internal work-order id with its descriptive detail text.
 */
namespace CylaNo.Models
{
    public class OrdenTrabajoPicker
    {
        public int IdOrdenTrabajoInterno { get; set; }
        public string DetalleOrdenTrabajo { get; set; }
    }
}
