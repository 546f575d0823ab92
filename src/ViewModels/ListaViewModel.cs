/*
 * Edits one list-type value of a card (ficha): it loads the possible values, preselects the one
 * stored in the saved record, if any, and on save passes the chosen description to the base
 * class's GuardarValor. The data access object and FichaGuardada come from ValorFichaViewModel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CylaNo.Helpers;
using CylaNo.Models;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Valor de lista (BUENO, REGULAR, MALO...) y observaciones de un parametro o sub-parametro
    /// en el vano, la orden de trabajo y el componente actuales.
    /// </summary>
    public class ListaViewModel : ValorFichaViewModel
    {
        #region Attributes
        ObservableCollection<Lista> _miLista;
        int _selectedListaPicker;
        /// <summary>
        /// Starting at -1 leaves the picker empty; Cargar changes it only when a saved record
        /// exists.
        /// </summary>
        int _selectedIndexLista = -1;
        #endregion
        #region Properties
        public ObservableCollection<Lista> MiLista
        {
            set { SetValue(ref _miLista, value); }
            get { return _miLista; }
        }

        /// <summary>
        /// Holds an IdLista, not a position; Guardar looks it up in MiLista, and a value with no
        /// match counts as no selection.
        /// </summary>
        public int SelectedListaPicker
        {
            set { SetValue(ref _selectedListaPicker, value); }
            get { return _selectedListaPicker; }
        }

        public int SelectedIndexLista
        {
            set { SetValue(ref _selectedIndexLista, value); }
            get { return _selectedIndexLista; }
        }
        #endregion
        #region Constructores
        public ListaViewModel(ParametroCadena parametroCadena) : base(null)
        {
            Cargar();
        }
        public ListaViewModel(SubParametroCadena subParametroCadena) : base(subParametroCadena)
        {
            Cargar();
        }
        #endregion
        #region Commands
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            var item = MiLista.FirstOrDefault(l => l.IdLista == SelectedListaPicker);
            if (item == null)
            {
                await Process.ShowMessage(App.TitleApp, "Es necesario seleccionar un valor de la Lista.");
                return;
            }
            // Only the Descripcion text is handed over through the delegate, which is why Cargar
            // restores the selection by matching text rather than an id.
            await GuardarValor(f => f.Lista = item.Descripcion);
        }
        #endregion
        #region Methods
        void Cargar()
        {
            var res = dataAccess.GetListas();
            MiLista = new ObservableCollection<Lista>(res.IsSuccess ? (List<Lista>)res.Result : new List<Lista>());
            // With no saved record the index stays -1, and a saved text that no longer matches any
            // item also gives -1.
            if (FichaGuardada != null)
            {
                var guardado = MiLista.FirstOrDefault(l => l.Descripcion == FichaGuardada.Lista);
                SelectedIndexLista = guardado == null ? -1 : MiLista.IndexOf(guardado);
            }
        }
        #endregion
    }
}
