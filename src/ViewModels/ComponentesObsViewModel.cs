/*
 * Builds, once when constructed, the list of observed components. It reads every technical-sheet
 * record and keeps those with ConDefecto exactly "SI" and a component id above zero. These are
 * grouped by internal work order, span and component. Each group becomes one row whose
 * description, order number and Matricula come from three lookups, and whose observations are
 * joined.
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
    /// Componentes observados: los registrados con defecto (ConDefecto "SI").
    /// </summary>
    public class ComponentesObsViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        ObservableCollection<ComponenteObs> _listaComponentesObs;
        #endregion
        #region Properties
        public ObservableCollection<ComponenteObs> ListaComponentesObs
        {
            get => _listaComponentesObs;
            set => SetValue(ref _listaComponentesObs, value);
        }
        #endregion
        #region Constructores
        public ComponentesObsViewModel()
        {
            dataAccess = new DataAccess();
            ObtenerDatos();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Una fila por orden de trabajo, vano y componente, con las observaciones de sus registros.
        /// </summary>
        void ObtenerDatos()
        {
            // A fresh empty collection is set first, so a failed read leaves an empty list, not
            // null.
            ListaComponentesObs = new ObservableCollection<ComponenteObs>();
            var fichas = dataAccess.GetFichasTecnicasCadena();
            if (!fichas.IsSuccess) return;
            // Example: three defect records of component 4 on span 9 of order 2 give one row, and
            // their observations "a", "" and "b" join as "a; b".
            var observados = ((List<FichaTecnicaCadena>)fichas.Result).Where(f => f.ConDefecto == "SI" && f.IdComponente > 0)
                .GroupBy(f => new { f.IdOrdenTrabajoInterno, f.IdVano, f.IdComponente });
            foreach (var grupo in observados)
            {
                // A failed lookup leaves its text empty and does not drop the row.
                var orden = dataAccess.GetOrdenTrabajo(grupo.Key.IdOrdenTrabajoInterno);
                var vano = dataAccess.GetVano(grupo.Key.IdVano);
                var componente = dataAccess.GetComponente(grupo.Key.IdComponente);
                ListaComponentesObs.Add(new ComponenteObs
                {
                    Descripcion = componente.IsSuccess ? ((Componente)componente.Result).Descripcion : "",
                    NumOrdenTrabajo = orden.IsSuccess ? ((OrdenTrabajo)orden.Result).NumOrdenTrabajo : "",
                    Matricula = vano.IsSuccess ? ((Vano)vano.Result).Matricula : "",
                    Observaciones = string.Join("; ", grupo.Select(f => f.Observaciones).Where(o => !string.IsNullOrEmpty(o)))
                });
            }
        }
        #endregion
    }
}
