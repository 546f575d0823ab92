/*
 * Lists the vanos that belong to the lines of the work orders chosen on the main page, filtered by
 * the search text. The list is loaded once in the constructor and again on every change to
 * TxtBuscar. App.globalListOrdenTrabajo must therefore be set before construction, which
 * ProcesarOT does.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Vanos de las lineas de las ordenes de trabajo seleccionadas (App.globalListOrdenTrabajo),
    /// con busqueda por matricula.
    /// </summary>
    public class UbicarLineaViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        ObservableCollection<Vano> _misVanos;
        string _txtBuscar;
        string _cantidad;
        #endregion
        #region Properties
        public ObservableCollection<Vano> MisVanos
        {
            get => _misVanos;
            set => SetValue(ref _misVanos, value);
        }
        /// <summary>
        /// Cada cambio del texto vuelve a cargar los vanos.
        /// </summary>
        public string TxtBuscar
        {
            get => _txtBuscar;
            set
            {
                SetValue(ref _txtBuscar, value);
                // The reload runs after SetValue so that the query uses the new text.
                LoadVanos();
            }
        }
        public string Cantidad
        {
            get => _cantidad;
            set => SetValue(ref _cantidad, value);
        }
        #endregion
        #region Constructores
        public UbicarLineaViewModel()
        {
            dataAccess = new DataAccess();
            // At this first load TxtBuscar has not been set yet, so it is still null.
            LoadVanos();
        }
        #endregion
        #region Methods
        void LoadVanos()
        {
            var idLineas = App.globalListOrdenTrabajo.Select(o => o.IdLinea).ToList();
            var res = dataAccess.GetVanosByMatriculaAndLinea(TxtBuscar, idLineas);
            // A failed query gives an empty list, and in that case Cantidad becomes "0".
            MisVanos = new ObservableCollection<Vano>(res.IsSuccess ? (List<Vano>)res.Result : new List<Vano>());
            Cantidad = MisVanos.Count.ToString();
        }
        #endregion
    }
}
