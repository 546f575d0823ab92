/*
 * Backs the form that creates or edits a work order (OT) by hand. Both constructors first call
 * CargarListas, which creates the DataAccess instance and fills the regional, staff, line and
 * inspection-type lists used by the pickers. The edit constructor then rebuilds the form from an
 * existing OrdenTrabajo and keeps it in ObjOrdenTrabajo. Guardar checks the required values and
 * builds an OrdenTrabajoRealm. It inserts or updates depending on whether ObjOrdenTrabajo is set,
 * and closes the page only on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels.Gestor.Opciones
{
    /// <summary>
    /// Formulario de registro manual de una OT. Un ObjOrdenTrabajo nulo inserta, si no se
    /// actualiza la OT con su IdOrdenTrabajoInterno.
    /// </summary>
    public class RegManualOTViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Created inside CargarListas, so the constructors must call that method before using it;
        /// Guardar reuses this same instance.
        /// </summary>
        DataAccess dataAccess;
        /// <summary>
        /// Stays null in the parameterless constructor; Guardar's null test on it is what picks
        /// insert over update.
        /// </summary>
        OrdenTrabajo ObjOrdenTrabajo;
        string _txtOperacion;
        string _txtLinea;
        DateTime _dteFechaInicio2;
        DateTime _dteFechaFin;
        ObservableCollection<Regional> _regionalList;
        ObservableCollection<Personal> _personalList;
        ObservableCollection<Linea> _lineaList;
        ObservableCollection<TipoInspeccion> _trabajoList;
        /// <summary>
        /// The *Picker ints hold entity ids, not positions: Guardar looks up SelectedRegionalPicker
        /// as an IdRegional and copies the other three into the order's ids. The SelectedIndex*
        /// ints are list positions; the constructors set only these, never the ids.
        /// </summary>
        int _selectedRegionalPicker;
        int _selectedIndexRegional;
        int _selectedPersonalPicker;
        int _selectedIndexPersonal;
        int _selectedLineaPicker;
        int _selectedIndexLinea;
        int _selectedTrabajoPicker;
        int _selectedIndexTrabajo;
        #endregion
        #region Properties
        public string TxtOperacion
        {
            set { SetValue(ref _txtOperacion, value); }
            get { return _txtOperacion; }
        }

        public string TxtLinea
        {
            set { SetValue(ref _txtLinea, value); }
            get { return _txtLinea; }
        }

        public DateTime DteFechaInicio2
        {
            set { SetValue(ref _dteFechaInicio2, value); }
            get { return _dteFechaInicio2; }
        }

        public DateTime DteFechaFin
        {
            set { SetValue(ref _dteFechaFin, value); }
            get { return _dteFechaFin; }
        }

        public ObservableCollection<Regional> RegionalList
        {
            set { SetValue(ref _regionalList, value); }
            get { return _regionalList; }
        }

        public ObservableCollection<Personal> PersonalList
        {
            set { SetValue(ref _personalList, value); }
            get { return _personalList; }
        }

        public ObservableCollection<Linea> LineaList
        {
            set { SetValue(ref _lineaList, value); }
            get { return _lineaList; }
        }

        public ObservableCollection<TipoInspeccion> TrabajoList
        {
            set { SetValue(ref _trabajoList, value); }
            get { return _trabajoList; }
        }

        public int SelectedRegionalPicker
        {
            set { SetValue(ref _selectedRegionalPicker, value); }
            get { return _selectedRegionalPicker; }
        }

        public int SelectedIndexRegional
        {
            set { SetValue(ref _selectedIndexRegional, value); }
            get { return _selectedIndexRegional; }
        }

        public int SelectedPersonalPicker
        {
            set { SetValue(ref _selectedPersonalPicker, value); }
            get { return _selectedPersonalPicker; }
        }

        public int SelectedIndexPersonal
        {
            set { SetValue(ref _selectedIndexPersonal, value); }
            get { return _selectedIndexPersonal; }
        }

        public int SelectedLineaPicker
        {
            set { SetValue(ref _selectedLineaPicker, value); }
            get { return _selectedLineaPicker; }
        }

        public int SelectedIndexLinea
        {
            set { SetValue(ref _selectedIndexLinea, value); }
            get { return _selectedIndexLinea; }
        }

        public int SelectedTrabajoPicker
        {
            set { SetValue(ref _selectedTrabajoPicker, value); }
            get { return _selectedTrabajoPicker; }
        }

        public int SelectedIndexTrabajo
        {
            set { SetValue(ref _selectedIndexTrabajo, value); }
            get { return _selectedIndexTrabajo; }
        }
        #endregion
        #region Constructores
        public RegManualOTViewModel()
        {
            // Runs first because everything after it, and Guardar later, reads dataAccess and the
            // four lists it fills.
            CargarListas();
            TxtOperacion = "Proceso: NUEVO";
            TxtLinea = "";
            DteFechaInicio2 = DateTime.Today;
            DteFechaFin = DateTime.Today;
            // Un indice -1 deja los pickers sin seleccion.
            SelectedIndexRegional = -1;
            SelectedIndexPersonal = -1;
            SelectedIndexLinea = -1;
            SelectedIndexTrabajo = -1;
        }
        public RegManualOTViewModel(OrdenTrabajo ordenTrabajo) //Constructor para Editar
        {
            CargarListas();
            TxtOperacion = "Proceso: EDITAR";
            ObjOrdenTrabajo = ordenTrabajo;
            // ParseExact throws FormatException unless the stored text is exactly dd/MM/yyyy, the
            // same invariant format Guardar writes. The exception is not caught here, so it
            // reaches whoever builds the view model.
            DteFechaInicio2 = DateTime.ParseExact(ordenTrabajo.FechaInicio, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            DteFechaFin = DateTime.ParseExact(ordenTrabajo.FechaFin, "dd/MM/yyyy", CultureInfo.InvariantCulture);

            // El Nro. OT "OT-{Sigla}-LIN-{numero}" da la regional y el numero de linea.
            for (int i = 0; i < RegionalList.Count; i++)
            {
                // The first regional whose prefix matches wins, and the remainder becomes the line
                // number: "OT-LP-LIN-12" with Sigla "LP" selects that regional and sets TxtLinea
                // to "12". If no Sigla matches, neither property is set by this loop.
                if (ordenTrabajo.NumOrdenTrabajo.StartsWith($"OT-{RegionalList[i].Sigla}-LIN-"))
                {
                    SelectedIndexRegional = i;
                    TxtLinea = ordenTrabajo.NumOrdenTrabajo.Substring($"OT-{RegionalList[i].Sigla}-LIN-".Length);
                    break;
                }
            }
            // When no item has the order's id, FirstOrDefault gives null and IndexOf returns -1,
            // which leaves that picker without a selection instead of throwing.
            SelectedIndexPersonal = PersonalList.IndexOf(PersonalList.FirstOrDefault(p => p.IdPersonal == ordenTrabajo.IdPersonal));
            SelectedIndexLinea = LineaList.IndexOf(LineaList.FirstOrDefault(l => l.IdLinea == ordenTrabajo.IdLinea));
            SelectedIndexTrabajo = TrabajoList.IndexOf(TrabajoList.FirstOrDefault(t => t.IdTipoInspeccion == ordenTrabajo.IdTipoInspeccion));
        }
        #endregion
        #region Commands
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        /// <summary>
        /// Validation stops at the first missing value and shows only that message; an id of 0 or
        /// less counts as not selected, and TxtLinea fails when null or empty.
        /// </summary>
        async void Guardar()
        {
            try
            {
                //Datos obligatorios
                if (SelectedRegionalPicker <= 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Seleccione una Regional", 100);
                    return;
                }
                if (string.IsNullOrEmpty(TxtLinea))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en el numero de Linea de la OT.", 100);
                    return;
                }
                if (SelectedPersonalPicker <= 0 || SelectedLineaPicker <= 0 || SelectedTrabajoPicker <= 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Seleccione un Responsable, una Linea y un Trabajo", 100);
                    return;
                }

                // The dates are written as dd/MM/yyyy in the invariant culture so the edit
                // constructor can parse them back. The number is rebuilt from the chosen
                // regional's Sigla plus TxtLinea, so Sigla "LP" with "12" gives "OT-LP-LIN-12".
                // First throws if no regional has the chosen id, and the catch below reports it.
                var orden = new OrdenTrabajoRealm
                {
                    IdTipoInspeccion = SelectedTrabajoPicker,
                    IdLinea = SelectedLineaPicker,
                    IdPersonal = SelectedPersonalPicker,
                    FechaInicio = DteFechaInicio2.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                    FechaFin = DteFechaFin.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                    NumOrdenTrabajo = $"OT-{RegionalList.First(r => r.IdRegional == SelectedRegionalPicker).Sigla}-LIN-{TxtLinea}"
                };
                // An update sends the same fields as an insert, addressed by the original order's
                // IdOrdenTrabajoInterno.
                var res = ObjOrdenTrabajo == null ? dataAccess.InsertOrdenTrabajo(orden) : dataAccess.UpdateOrdenTrabajo(ObjOrdenTrabajo.IdOrdenTrabajoInterno, orden);

                // On failure the page stays open with the data layer's message, so the user can
                // correct the values and save again.
                if (!res.IsSuccess)
                    await Process.ShowMessage(App.TitleApp, res.Message);
                else
                    await App.Navigator.PopAsync();
            }
            catch (Exception ex)
            {
                // Guardar is async void and has no caller to receive exceptions, so every failure
                // inside the try, the First lookup included, is shown here.
                await Process.ShowErrorMessage(ex);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Each list falls back to an empty collection when its query fails, so the pickers and the
        /// edit constructor's searches work on empty lists rather than null. Result is cast
        /// directly, so a successful response must carry exactly that List type.
        /// </summary>
        void CargarListas()
        {
            dataAccess = new DataAccess();
            var listReg = dataAccess.GetRegionales();
            var listPer = dataAccess.GetPersonales();
            var listLin = dataAccess.GetLineas();
            var listTra = dataAccess.GetTipoInspecciones();
            RegionalList = new ObservableCollection<Regional>(listReg.IsSuccess ? (List<Regional>)listReg.Result : new List<Regional>());
            PersonalList = new ObservableCollection<Personal>(listPer.IsSuccess ? (List<Personal>)listPer.Result : new List<Personal>());
            LineaList = new ObservableCollection<Linea>(listLin.IsSuccess ? (List<Linea>)listLin.Result : new List<Linea>());
            TrabajoList = new ObservableCollection<TipoInspeccion>(listTra.IsSuccess ? (List<TipoInspeccion>)listTra.Result : new List<TipoInspeccion>());
        }
        #endregion
    }
}
