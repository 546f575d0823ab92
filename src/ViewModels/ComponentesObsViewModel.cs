using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Componentes observados: los registrados con defecto (ConDefecto "SI") en los vanos de las
    /// ordenes de trabajo almacenadas.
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
            ListaComponentesObs = new ObservableCollection<ComponenteObs>();
            var ordenes = dataAccess.GetOrdenTrabajos();
            var componentes = dataAccess.GetComponentes();
            if (!ordenes.IsSuccess || !componentes.IsSuccess) return;
            foreach (OrdenTrabajo orden in (List<OrdenTrabajo>)ordenes.Result)
            {
                var vanos = dataAccess.GetVanosLinea(orden.IdLinea);
                if (!vanos.IsSuccess) continue;
                foreach (Vano vano in (List<Vano>)vanos.Result)
                {
                    var fichas = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = orden.IdOrdenTrabajoInterno,
                        IdVano = vano.IdVano
                    }, 9);
                    if (!fichas.IsSuccess) continue;
                    var observados = ((List<FichaTecnicaCadena>)fichas.Result)
                        .Where(f => f.ConDefecto == "SI" && f.IdComponente > 0).GroupBy(f => f.IdComponente);
                    foreach (var grupo in observados)
                    {
                        ListaComponentesObs.Add(new ComponenteObs
                        {
                            Descripcion = ((List<Componente>)componentes.Result).FirstOrDefault(c => c.IdComponente == grupo.Key)?.Descripcion,
                            NumOrdenTrabajo = orden.NumOrdenTrabajo,
                            Matricula = vano.Matricula,
                            Observaciones = string.Join("; ", grupo.Select(f => f.Observaciones).Where(o => !string.IsNullOrEmpty(o)))
                        });
                    }
                }
            }
        }
        #endregion
    }
}
