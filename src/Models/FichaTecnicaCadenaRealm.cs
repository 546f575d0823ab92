/*
 * Realm-persisted form of the same record, keyed by IdFichaTecnicaCadena. ParametroCadena builds
 * instances of it both as a lookup filter and as the payload for DataAccess insert and update
 * calls.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Realms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CylaNo.Models
{
    public class FichaTecnicaCadenaRealm :  RealmObject
    {
        //PRINCIPAL
        [PrimaryKey]
        public int IdFichaTecnicaCadena { get; set; }
        public int IdOrdenTrabajoInterno { get; set; }
        public int IdParametroCadena { get; set; }
        public int IdSubParametroCadena { get; set; }
        public int IdComponente { get; set; }
        public int IdFichaTecnicaGeneral { get; set; }
        public int IdTipoCadena { get; set; }
        public int IdTipoEstructura { get; set; }
        public int IdOrdenTrabajoDetalle { get; set; }
        public int IdOrdenTrabajo { get; set; }
        public int IdVano { get; set; }
        public string ConDefecto { get; set; }
        public string FechaRegistro { get; set; }
        public string HoraRegistro { get; set; }
        public string Numerico { get; set; }
        public string Lista { get; set; }
        public string Archivo { get; set; }
        public string Texto { get; set; }
        public string Observaciones { get; set; }

        /// <summary>
        /// Hashes by the primary key, so instances with the same IdFichaTecnicaCadena hash alike.
        /// New objects built with the default key of 0, as ParametroCadena's insert does, all share
        /// one hash.
        /// </summary>
        public override int GetHashCode()
        {
            return IdFichaTecnicaCadena;
        }
    }
}
