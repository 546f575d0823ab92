/*
 * Backs a form that creates or edits one VanoLista record. The parameterless constructor prepares
 * an empty form in new mode, and the VanoLista constructor copies an existing record into the
 * bound text properties. Both constructors load the line list from DataAccess so a picker can
 * offer lines. CoordenadasCommand fills the latitude and longitude fields from the device
 * location. GuardarCommand validates the fields, builds a VanoRealm, and then either inserts it or
 * updates the record keyed by the edited record's IdVano, popping the page on success. Whether
 * Guardar inserts or updates depends only on whether ObjVano is null, and the chosen constructor
 * fixes that.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using GalaSoft.MvvmLight.Command;
using Xamarin.Essentials;

namespace CylaNo.ViewModels.Gestor
{
    public class VanosListaRegViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Each view model creates its own DataAccess instance, and every read and write in this
        /// class (GetLineas, InsertVano, UpdateVano) goes through it.
        /// </summary>
        DataAccess dataAccess;
        private bool _isRunning;
        private bool _isEnabled;
        private bool _isNew;
        private Int32 _txtIdVano;
        private String _txtMatricula;
        private String _txtLongitud;
        private Int32 _txtOrden;
        private string _txtCoordenadasS;
        private string _txtCoordenadasW;
        private string _txtTipoTerna;
        private string _txtTipoEstructura;
        private string _txtModeloEstructura;
        private Int32 _txtNroCadenas;
        private string _txtCoordLongitude;
        private string _txtCoordLatitude;
        /// <summary>
        /// Null after the parameterless constructor and holds the record being edited otherwise.
        /// Guardar uses this null check to choose insert or update, and takes the update key from
        /// here rather than from TxtIdVano.
        /// </summary>
        private VanoLista _objVano;
        private String _txtOperacion;
        /// <summary>
        /// Guardar reads this as the line id it stores in IdLinea, and only values above zero pass
        /// validation. It changes only through SelectedLineaPicker, which neither constructor
        /// assigns, so it starts at zero.
        /// </summary>
        private int _selectedLineaPicker;
        /// <summary>
        /// Picker position, kept apart from _selectedLineaPicker: -1 means nothing is selected in
        /// new mode, while the edit constructor sets the index of the record's line.
        /// </summary>
        private int _selectedIndexLinea;
        private ObservableCollection<Linea> _lineaList;
        #endregion

        #region Constructor
        public VanosListaRegViewModel()
        {
            this.dataAccess = new DataAccess();
            this.IsEnabled = true;
            // The label tells the user which constructor built the form; the EDITAR constructor
            // sets the other text.
            this.TxtOperacion = "Proceso: NUEVO";
            this.IsNew = true;

            // The cast expects Result to hold a List<Linea> when IsSuccess is true. On failure
            // LineaList stays null and no message is shown.
            Response responseLin = this.dataAccess.GetLineas();
            if (responseLin.IsSuccess) { this.LineaList = new ObservableCollection<Linea>((System.Collections.Generic.List<Linea>)responseLin.Result); }

            this.TxtIdVano = 0;
            this.TxtMatricula = "";
            this.TxtLongitud = "";
            this.TxtOrden = 0;
            this.TxtCoordenadasS = "";
            this.TxtCoordenadasW = "";
            this.TxtTipoTerna = "";
            this.TxtTipoEstructura = "";
            this.TxtModeloEstructura = "";
            this.TxtNroCadenas = 0;
            this.TxtCoordLatitude = "";
            this.TxtCoordLongitude = "";
            // -1 leaves the picker without a selection; the edit constructor never produces -1.
            SelectedIndexLinea = -1;
        }

        public VanosListaRegViewModel(VanoLista _vano)
        {
            this.dataAccess = new DataAccess();
            this.IsEnabled = true;
            this.TxtOperacion = "Proceso: EDITAR";
            this.IsNew = false;

            Response responseLin = this.dataAccess.GetLineas();
            if (responseLin.IsSuccess) { this.LineaList = new ObservableCollection<Linea>((System.Collections.Generic.List<Linea>)responseLin.Result); }

            // Keeping the original record makes Guardar take the update path and lets it compare
            // edited coordinates with the stored Latitude and Longitude.
            ObjVano = _vano;
            this.TxtIdVano = ObjVano.IdVano;
            this.TxtMatricula = ObjVano.Matricula;
            this.TxtLongitud = ObjVano.Longitud;
            this.TxtOrden = ObjVano.Orden;
            this.TxtCoordenadasS = ObjVano.CoordenadasS;
            this.TxtCoordenadasW = ObjVano.CoordenadasW;
            this.TxtTipoTerna = ObjVano.TipoTerna;
            this.TxtTipoEstructura = ObjVano.TipoEstructura;
            this.TxtModeloEstructura = ObjVano.ModeloEstructura;
            this.TxtNroCadenas = ObjVano.NroCadenas;
            this.TxtCoordLatitude = ObjVano.Latitude;
            this.TxtCoordLongitude = ObjVano.Longitude;

            // Starts at 0, so a record whose IdLinea matches no loaded line still shows the first
            // line as selected. Example: lines with IdLinea 3, 7 and 9 and a record with IdLinea 7
            // give index 1, while IdLinea 5 gives 0.
            int selIndex = 0;
            // LineaList is only assigned when GetLineas succeeds; without lines the loop finds
            // nothing and the picker opens empty.
            for(int i=0; i< (LineaList?.Count ?? 0); i++)
            {
                if (LineaList[i].IdLinea == _vano.IdLinea)
                {
                    selIndex = i;
                    break;
                }
            }

            SelectedIndexLinea = selIndex;

        }
        #endregion

        #region Metodos
        /// <summary>
        /// The expression body builds a new RelayCommand every time the property is read.
        /// </summary>
        public ICommand CoordenadasCommand => new RelayCommand(Coordenadas);

        async void Coordenadas()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                // The request is cancelled after 8000 ms. The cancellation exception, like any
                // other failure, ends in the catch before the fields are assigned, so they keep
                // their old values. Dereferencing a null location would also throw and land there.
                cts.CancelAfter(8000);

                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Best);
                Location location = await Geolocation.GetLocationAsync(request, cts.Token);

                // double.ToString uses the current culture, so the decimal separator in the stored
                // text follows the device settings.
                TxtCoordLatitude = location.Latitude.ToString();
                TxtCoordLongitude = location.Longitude.ToString();
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            try
            {
                // Checks run in order and return at the first failure, so each tap shows at most
                // one message. Because ToString on an int is never empty, the zero test decides
                // this check, and edit mode also needs a nonzero TxtIdVano.
                if (string.IsNullOrEmpty(this.TxtIdVano.ToString()) || this.TxtIdVano == 0)
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en IdVano.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(this.TxtMatricula))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Matricula del Vano.", 100);
                    return;
                }
                // TxtLongitud is a string, so this rejects null or empty text. The Orden and
                // NroCadenas checks below test ints, whose ToString is never empty, so those two
                // pass for any value, including 0.
                if (string.IsNullOrEmpty(this.TxtLongitud.ToString()))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Longitud del Vano.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(this.TxtOrden.ToString()))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Orden del Vano.", 100);
                    return;
                }
                if (string.IsNullOrEmpty(this.TxtNroCadenas.ToString()))
                {
                    await Process.ShowMessage(App.TitleApp, "Es necesario un valor en Nro. de Cadenas del Vano.", 100);
                    return;
                }
                // Unlike the checks above, this branch resets IsRunning and IsEnabled before
                // showing its message.
                if (_selectedLineaPicker <= 0) 
                {
                    IsRunning = false;
                    IsEnabled = true;

                    await Process.ShowMessage(App.TitleApp, "Seleccione una Linea", 100);
                    return;
                }

                if (this.ObjVano == null)
                {
                    // Text fields are uppercased and coordinates trimmed before storing, while
                    // Longitud and CoordenadasS/W are stored as typed. A null text field would
                    // throw in ToUpper or Trim and be reported by the catch.
                    VanoRealm vanoRealmObj = new VanoRealm
                    {
                        IdVano = this.TxtIdVano,
                        Matricula = this.TxtMatricula.ToUpper(),
                        IdLinea = _selectedLineaPicker,
                        Longitud = this.TxtLongitud,
                        Orden = this.TxtOrden,
                        CoordenadasS = this.TxtCoordenadasS,
                        CoordenadasW = this.TxtCoordenadasW,
                        TipoTerna = this.TxtTipoTerna.ToUpper(),
                        TipoEstructura = this.TxtTipoEstructura.ToUpper(),
                        ModeloEstructura = this.TxtModeloEstructura.ToUpper(),
                        NroCadenas = this.TxtNroCadenas,
                        Latitude=this.TxtCoordLatitude.Trim(),
                        Longitude=this.TxtCoordLongitude.Trim()
                    };

                    // The page is popped only on success. On failure the form stays open with the
                    // entered values and the message returned by DataAccess.
                    Response insert = this.dataAccess.InsertVano(vanoRealmObj);
                    if (!insert.IsSuccess) { await Process.ShowMessage(App.TitleApp, insert.Message); }
                    else { await App.Navigator.PopAsync(); }
                }
                else
                {
                    // IdVano is not set on this object because the record is addressed by
                    // ObjVano.IdVano below. Example for CoordenadasS: with stored Latitude
                    // "-16.50", a field left at "-16.50" keeps TxtCoordenadasS, but after
                    // Coordenadas fills "-16.51", CoordenadasS becomes "-16.51".
                    VanoRealm vanoRealmObj = new VanoRealm
                    {
                        Matricula = this.TxtMatricula.ToUpper(),
                        IdLinea = _selectedLineaPicker,
                        Longitud = this.TxtLongitud,
                        Orden = this.TxtOrden,
                        CoordenadasS = (TxtCoordLatitude == "" || TxtCoordLatitude == ObjVano.Latitude) ? this.TxtCoordenadasS : this.TxtCoordLatitude,
                        CoordenadasW = (TxtCoordLongitude == "" || TxtCoordLongitude == ObjVano.Longitude) ? this.TxtCoordenadasW : this.TxtCoordLongitude,
                        TipoTerna = this.TxtTipoTerna.ToUpper(),
                        TipoEstructura = this.TxtTipoEstructura.ToUpper(),
                        ModeloEstructura = this.TxtModeloEstructura.ToUpper(),
                        NroCadenas = this.TxtNroCadenas,
                        Latitude = this.TxtCoordLatitude.Trim(),
                        Longitude = this.TxtCoordLongitude.Trim()

                    };
                    // On success the page closes, and the caller sees the change only by reloading
                    // from DataAccess.
                    Response update = this.dataAccess.UpdateVano(ObjVano.IdVano, vanoRealmObj);
                    if (!update.IsSuccess) { await Process.ShowMessage(App.TitleApp, update.Message); }
                    else { await App.Navigator.PopAsync(); }
                }

            }
            catch (Exception err)
            {
                // Any exception from validation, object building or the data calls is shown here,
                // and the page stays open.
                await Process.ShowErrorMessage(err, 500);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Like every property in this region, the setter stores the value and raises
        /// OnPropertyChanged only when the value differs, so assigning the current value notifies
        /// nothing.
        /// </summary>
        public VanoLista ObjVano
        {
            get { return _objVano; }
            set
            {
                if (_objVano != value)
                {
                    _objVano = value;
                    OnPropertyChanged(nameof(ObjVano));
                }
            }
        }

        /// <summary>
        /// Null when GetLineas failed, so bindings then see no items.
        /// </summary>
        public ObservableCollection<Linea> LineaList
        {
            get { return _lineaList; }
            set
            {
                if (_lineaList != value)
                {
                    _lineaList = value;
                    OnPropertyChanged(nameof(LineaList));
                }
            }
        }

        /// <summary>
        /// Public setter for _selectedLineaPicker, the line id that Guardar saves as IdLinea.
        /// </summary>
        public int SelectedLineaPicker
        {
            get { return _selectedLineaPicker; }
            set
            {
                if (_selectedLineaPicker != value)
                {
                    _selectedLineaPicker = value;
                    OnPropertyChanged(nameof(SelectedLineaPicker));
                }
            }
        }

        /// <summary>
        /// Index within LineaList. Only the constructors set it here, and Guardar does not read it.
        /// </summary>
        public int SelectedIndexLinea
        {
            get { return _selectedIndexLinea; }
            set
            {
                if (_selectedIndexLinea != value)
                {
                    _selectedIndexLinea = value;
                    OnPropertyChanged(nameof(SelectedIndexLinea));
                }
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set { 
                if(_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged(nameof(IsRunning));
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if(_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }
        /// <summary>
        /// Set to true by the parameterless constructor and false by the edit constructor. Nothing
        /// else in this class reads it.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if(_isNew != value)
                {
                    _isNew = value;
                    OnPropertyChanged(nameof(IsNew));
                }
            }
        }

        /// <summary>
        /// Guardar requires this to be nonzero, but uses it as IdVano only when inserting.
        /// </summary>
        public Int32 TxtIdVano
        {
            get { return _txtIdVano; }
            set
            {
                if(_txtIdVano != value)
                {
                    _txtIdVano = value;
                    OnPropertyChanged(nameof(TxtIdVano));
                }
            }
        }

        public String TxtMatricula
        {
            get { return _txtMatricula; }
            set
            {
                if(_txtMatricula != value)
                {
                    _txtMatricula = value;
                    OnPropertyChanged(nameof(TxtMatricula));
                }
            }
        }

        /// <summary>
        /// Kept as text, so Guardar passes it unchanged into Longitud with no numeric parsing.
        /// </summary>
        public String TxtLongitud
        {
            get { return _txtLongitud; }
            set
            {
                if(_txtLongitud != value)
                {
                    _txtLongitud = value;
                    OnPropertyChanged(nameof(TxtLongitud));
                }
            }
        }

        public Int32 TxtOrden
        {
            get { return _txtOrden; }
            set
            {
                if(_txtOrden != value)
                {
                    _txtOrden = value;
                    OnPropertyChanged(nameof(TxtOrden));
                }
            }
        }

        public String TxtCoordenadasS
        {
            get { return _txtCoordenadasS; }
            set
            {
                if(_txtCoordenadasS != value)
                {
                    _txtCoordenadasS = value;
                    OnPropertyChanged(nameof(TxtCoordenadasS));
                }
            }
        }

        public String TxtCoordenadasW
        {
            get { return _txtCoordenadasW; }
            set
            {
                if (_txtCoordenadasW != value)
                {
                    _txtCoordenadasW = value;
                    OnPropertyChanged(nameof(TxtCoordenadasW));
                }
            }
        }

        public String TxtTipoTerna
        {
            get { return _txtTipoTerna; }
            set
            {
                if(_txtTipoTerna != value)
                {
                    _txtTipoTerna = value;
                    OnPropertyChanged(nameof(TxtTipoTerna));
                }
            }
        }

        public String TxtTipoEstructura
        {
            get { return _txtTipoEstructura; }
            set
            {
                if(_txtTipoEstructura != value)
                {
                    _txtTipoEstructura = value;
                    OnPropertyChanged(nameof(TxtTipoEstructura));
                }
            }
        }

        public String TxtModeloEstructura
        {
            get { return _txtModeloEstructura; }
            set
            {
                if (_txtModeloEstructura != value)
                {
                    _txtModeloEstructura = value;
                    OnPropertyChanged(nameof(TxtModeloEstructura));
                }
            }
        }

        /// <summary>
        /// An int, so an untouched field holds 0 and still passes Guardar's check.
        /// </summary>
        public Int32 TxtNroCadenas
        {
            get { return _txtNroCadenas; }
            set
            {
                if(_txtNroCadenas != value)
                {
                    _txtNroCadenas = value;
                    OnPropertyChanged(nameof(TxtNroCadenas));
                }
            }
        }

        public String TxtOperacion
        {
            get { return _txtOperacion; }
            set
            {
                if(_txtOperacion != value)
                {
                    _txtOperacion = value;
                    OnPropertyChanged(nameof(TxtOperacion));
                }
            }
        }

        /// <summary>
        /// Filled by Coordenadas, or from the span being edited. The update path copies it into
        /// CoordenadasS only when it is neither empty nor the stored value, i.e. a new position.
        /// </summary>
        public string TxtCoordLatitude
        {
            set
            {
                if (_txtCoordLatitude != value)
                {
                    _txtCoordLatitude = value;
                    OnPropertyChanged(nameof(TxtCoordLatitude));
                }
            }

            get { return _txtCoordLatitude; }
        }

        /// <summary>
        /// Counterpart of TxtCoordLatitude: on the update path it replaces CoordenadasW under the
        /// same rule.
        /// </summary>
        public string TxtCoordLongitude
        {
            set
            {
                if (_txtCoordLongitude != value)
                {
                    _txtCoordLongitude = value;
                    OnPropertyChanged(nameof(TxtCoordLongitude));
                }
            }

            get { return _txtCoordLongitude; }
        }
        #endregion


    }
}
