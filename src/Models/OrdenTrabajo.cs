/*
 * Plain work-order record holding internal, detail and order ids, the inspection type, the line
 * and staff ids, start and end dates as strings, and the order number.
 */
namespace CylaNo.Models
{
    public class OrdenTrabajo
    {
        public int IdOrdenTrabajoInterno { get; set; }

        public int IdOrdenTrabajoDetalle { get; set; }

        public int IdOrdenTrabajo { get; set; }

        public int IdTipoInspeccion { get; set; }

        public int IdLinea { get; set; }

        public int IdPersonal { get; set; }

        public string FechaInicio { get; set; }

        public string FechaFin { get; set; }

        public string NumOrdenTrabajo { get; set; }
    }
}
