/*
 * Plain, unmanaged copy of a stored FichaTecnicaCadena row, with the same fields as
 * FichaTecnicaCadenaRealm. ParametroCadena casts a DataAccess lookup result to this type. When it
 * updates the stored record, it copies the captured values (sub-parameter, numeric, list, file,
 * text, observations) from it into a new FichaTecnicaCadenaRealm.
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
    public class FichaTecnicaCadena 
    {
        //PRINCIPAL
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
        /// <summary>
        /// Set to "SI" whenever ParametroCadena inserts or updates the record.
        /// </summary>
        public string ConDefecto { get; set; }
        public string FechaRegistro { get; set; }
        public string HoraRegistro { get; set; }
        public string Numerico { get; set; }
        public string Lista { get; set; }
        public string Archivo { get; set; }
        public string Texto { get; set; }
        public string Observaciones { get; set; }

    }
}
