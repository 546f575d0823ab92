/*
 * Realm-persisted copy of the work-order fields, keyed by IdOrdenTrabajoInterno.
 */
namespace CylaNo.Models
{
    using Realms;

    public class OrdenTrabajoRealm : RealmObject
    {
        [PrimaryKey]
        public int IdOrdenTrabajoInterno { get; set; }

        public int IdOrdenTrabajoDetalle { get; set; }

        public int IdOrdenTrabajo { get; set; }

        public int IdTipoInspeccion { get; set; }

        public int IdLinea { get; set; }

        public int IdPersonal { get; set; }

        public string FechaInicio { get; set; }

        public string FechaFin { get; set; }

        public string NumOrdenTrabajo { get; set; }

        /// <summary>
        /// The hash comes from IdOrdenTrabajoDetalle rather than the primary key, so objects with
        /// the same detail id hash alike even when their internal ids differ.
        /// </summary>
        public override int GetHashCode()
        {
            return this.IdOrdenTrabajoDetalle;
        }
    }
}
