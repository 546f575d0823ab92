/*
 * Lists the technical sheets of one component for the span and work order held in App's static
 * fields. The constructor copies the span's Matricula and the order number for display. It then
 * loads the sheets through DataAccess and turns each into a FichaTecnicaGeneralLista that carries
 * the component's description. The pending-work command drops the current navigation by replacing
 * the main page with a new MasterPage.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Models;
using CylaNo.Pages;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Fichas tecnicas del componente elegido, para el vano y la orden de trabajo actuales.
    /// </summary>
    public class FichaTecnicaGeneralViewModel : BaseViewModel
    {
        #region Attributes
        DataAccess dataAccess;
        MainViewModel mainViewModel;
        string _matricula;
        string _ordenTrabajoPar;
        Componente _objComponente;
        ObservableCollection<FichaTecnicaGeneralLista> _listaFichaTecnicaGeneral;
        #endregion
        #region Properties
        public string Matricula
        {
            get => _matricula;
            set => SetValue(ref _matricula, value);
        }
        public string OrdenTrabajoPar
        {
            get => _ordenTrabajoPar;
            set => SetValue(ref _ordenTrabajoPar, value);
        }
        public Componente ObjComponente
        {
            get => _objComponente;
            set => SetValue(ref _objComponente, value);
        }
        public ObservableCollection<FichaTecnicaGeneralLista> ListaFichaTecnicaGeneral
        {
            get => _listaFichaTecnicaGeneral;
            set => SetValue(ref _listaFichaTecnicaGeneral, value);
        }
        #endregion
        #region Constructores
        public FichaTecnicaGeneralViewModel(Componente componente, bool saved)
        {
            dataAccess = new DataAccess();
            mainViewModel = MainViewModel.GetInstance();
            ObjComponente = componente;
            // App.globalVano and App.globalOrdenTrabajo must be set before construction; if either
            // is null, a NullReferenceException is thrown here.
            Matricula = App.globalVano.Matricula;
            OrdenTrabajoPar = App.globalOrdenTrabajo.NumOrdenTrabajo;
            ObtenerDatos();
        }
        #endregion
        #region Commands
        public ICommand TrabajosPendientesCommand => new RelayCommand(TrabajosPendientes);
        void TrabajosPendientes()
        {
            // A new UserPageViewModel is set before MasterPage is built, as on App's start-up path
            // with a stored session.
            mainViewModel.UserPage = new UserPageViewModel();
            Application.Current.MainPage = new MasterPage();
        }
        #endregion
        #region Methods
        void ObtenerDatos()
        {
            // Replaced before the read, so a failed read shows an empty list and not the previous
            // component's sheets.
            ListaFichaTecnicaGeneral = new ObservableCollection<FichaTecnicaGeneralLista>();
            var res = dataAccess.GetFichasTecnicasGeneralByComponente(ObjComponente.IdComponente);
            if (!res.IsSuccess) return;
            // Result is cast to List<FichaTecnicaGeneral>; the same ObjComponente.Descripcion
            // fills every row's Componente.
            foreach (FichaTecnicaGeneral item in (List<FichaTecnicaGeneral>)res.Result)
            {
                ListaFichaTecnicaGeneral.Add(new FichaTecnicaGeneralLista
                {
                    IdFichaTecnicaGeneral = item.IdFichaTecnicaGeneral,
                    IdComponente = item.IdComponente,
                    NombreFichaTecnica = item.NombreFichaTecnica,
                    SiglaFichaTecnica = item.SiglaFichaTecnica,
                    Componente = ObjComponente.Descripcion
                });
            }
        }
        #endregion
    }
}
