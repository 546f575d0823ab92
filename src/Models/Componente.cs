/*
 * Represents one Componente row and handles what happens when the user selects, edits or deletes
 * it. Selecting checks the order index, order list, order and Vano held in static App fields. It
 * then records in a FichaTecnicaCadena row whether the component has a defect, and either opens
 * FichaTecnicaGeneralPage or reloads the components data. Editing opens ComponentesListaRegPage
 * for this component, and deleting reloads the list held by ComponentesListaViewModel. The record
 * save reads App.globalVano and App.globalOrdenTrabajo, so it is only reached after
 * SelectComponente has checked both for null.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using Realms;
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using CylaNo.ViewModels.Gestor;

namespace CylaNo.Models
{
    public class Componente
    {
        /// <summary>
        /// Created per instance in the constructor and used for the FichaTecnicaCadena lookup,
        /// insert and update, and for DeleteComponente.
        /// </summary>
        private DataAccess dataAccess;
        private NavigationService navigationService;
        /// <summary>
        /// Obtained through GetInstance at construction; it receives the FichaTecnicaGeneral and
        /// ComponentesListaReg view models before each navigation.
        /// </summary>
        private MainViewModel mainViewModel;
        /// <summary>
        /// Used only to reload the data through ObtenerDatos when the user reports no defect.
        /// </summary>
        private ComponentesViewModel componentesViewModel;

        public int IdComponente { get; set; }
        public string Descripcion { get; set; }
        /// <summary>
        /// TextColorEstado compares this value uppercased, but SelectComponente compares it exactly
        /// against "REVISADO"; it must not be null when TextColorEstado is read.
        /// </summary>
        public string Estado { get; set; }
        /// <summary>
        /// Maps Estado to a hex color string: PENDIENTE gives #ff4500, EN CURSO gives #ff8d00, and
        /// any other value gives #00a513. For example, "en curso" is uppercased to "EN CURSO" and
        /// yields "#ff8d00".
        /// </summary>
        public string TextColorEstado
        {
            get
            {
                string _ColorEstado = "";
                // ToUpper makes both matches case-insensitive; a null Estado throws a
                // NullReferenceException here.
                if (this.Estado.ToUpper() == "PENDIENTE") { _ColorEstado = "ff4500"; }
                else if (this.Estado.ToUpper() == "EN CURSO") { _ColorEstado = "ff8d00"; }
                else { _ColorEstado = "00a513"; }
                return string.Format("#{0}", _ColorEstado);
            }
        }

        /// <summary>
        /// Each instance builds its own NavigationService and DataAccess and looks up the main and
        /// components view models through GetInstance.
        /// </summary>
        public Componente()
        {
            this.navigationService = new NavigationService();
            this.dataAccess = new DataAccess();
            this.mainViewModel = MainViewModel.GetInstance();
            this.componentesViewModel = ComponentesViewModel.GetInstance();
        }

        /// <summary>
        /// A new RelayCommand is built on every read of the property.
        /// </summary>
        public ICommand SelectComponenteCommand { get { return new RelayCommand(SelectComponente); } }

        /// <summary>
        /// Because the method is async void, exceptions are caught here and shown through
        /// Process.ShowErrorMessage rather than reaching the caller.
        /// </summary>
        private async void SelectComponente()
        {
            try
            {
                // An index of zero or below counts as no order selected and ends in a prompt to
                // select one.
                if (App.idxSelectOrdenTrabajo > 0)
                {
                    // The save step dereferences App.globalVano and App.globalOrdenTrabajo, so
                    // both are checked here before anything is written.
                    if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 && App.globalOrdenTrabajo != null && App.globalVano != null)
                    {
                        // This is an exact, case-sensitive match: a REVISADO component skips the
                        // question, is recorded as SI and goes straight to the sheet page.
                        if (this.Estado == "REVISADO")
                        {
                            this.GuardarFichaTecnicaCadena_Componente("SI");

                            // FichaTecnicaGeneralLista requires App.globalComponente to be
                            // non-null before it saves, and this is where it is set.
                            App.globalComponente = this;
                            // Built with this component and assigned on MainViewModel before the
                            // page is navigated to.
                            mainViewModel.FichaTecnicaGeneral = new FichaTecnicaGeneralViewModel(this, false);
                            await navigationService.Navigate("FichaTecnicaGeneralPage");
                        }
                        else 
                        {
                            // Answering yes follows the same path as the REVISADO case; answering
                            // no records NO and stays on the current page.
                            var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Ha encontrado algún defecto en el Componente?");
                            if (answer == true)
                            {

                                this.GuardarFichaTecnicaCadena_Componente("SI");

                                App.globalComponente = this;
                                mainViewModel.FichaTecnicaGeneral = new FichaTecnicaGeneralViewModel(this, false);
                                await navigationService.Navigate("FichaTecnicaGeneralPage");
                            }
                            else
                            {
                                // With no defect, the row gets NO and the components data is
                                // reloaded instead of navigating away.
                                this.GuardarFichaTecnicaCadena_Componente("NO");
                                componentesViewModel.ObtenerDatos();
                            }
                        }
                    }
                    else await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                }
                else await Process.ShowMessage(App.TitleApp, "Debe Seleccionar una Orden de Trabajo");
            }
            catch (Exception err)
            {
                // This also covers failures in the save, which rethrows them carrying only their
                // message.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        public ICommand EditarCommand
        {
            get
            {
                return new RelayCommand(Editar);
            }
        }
        /// <summary>
        /// Shows a loading overlay and opens ComponentesListaRegPage when IdComponente is positive.
        /// The overlay is hidden on both the normal path and the exception path.
        /// </summary>
        private async void Editar()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Cargando Datos...");

                if (this.IdComponente>0)
                {
                    mainViewModel.ComponentesListaReg = new ComponentesListaRegViewModel(this);
                    await navigationService.Navigate("ComponentesListaRegPage");
                }
                else await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Componentes.");

                // When IdComponente is zero or below, the overlay stays up until the message is
                // dismissed, because HideLoading runs after the awaited message.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Hidden first, so the overlay is gone before the error message is awaited.
                UserDialogs.Instance.HideLoading();
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        public ICommand EliminarCommand
        {
            get
            {
                return new RelayCommand(Eliminar);
            }
        }
        /// <summary>
        /// After confirmation, deletes this component by IdComponente and reloads the list held by
        /// ComponentesListaViewModel; a declined confirmation changes nothing.
        /// </summary>
        private async void Eliminar()
        {
            try
            {
                if (this.IdComponente > 0)
                {
                    var answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Esta Seguro de Eliminar el registro del Componente seleccionado?");
                    
                    if (answer == true)
                    {
                        
                        // The delete runs before LoadComponentes, so the reload reads the data as
                        // it stands after the delete.
                        dataAccess.DeleteComponente(this.IdComponente);

                        ComponentesListaViewModel componentesListaViewModel = ComponentesListaViewModel.GetInstance();
                        componentesListaViewModel.LoadComponentes();

                    }
                }
                else await Process.ShowMessage(App.TitleApp, "Debe Seleccionar por lo menos un registro de Componentes.");
            }
            catch (Exception ex)
            {
                await Process.ShowErrorMessage(ex, 500);
            }
        }

        /// <summary>
        /// Upserts the FichaTecnicaCadena row keyed by App.idxSelectOrdenTrabajo, the Vano and this
        /// IdComponente. Lookup mode 2 finds an existing row to update; otherwise a new row is
        /// inserted with mode 2. conDefecto is "SI" or "NO" as passed by SelectComponente.
        /// </summary>
        private void GuardarFichaTecnicaCadena_Componente(string conDefecto)
        {
            try
            {
                int idFichaTecnicaCadena = 0;
                Response response = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdVano = App.globalVano.IdVano,
                    IdComponente = this.IdComponente
                }, 2);

                if (response.IsSuccess)
                {
                    // Result is cast to FichaTecnicaCadena twice, so a successful response must
                    // carry that type.
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)response.Result).IdFichaTecnicaCadena;
                    FichaTecnicaCadena fichaTecnicaCadena = ((FichaTecnicaCadena)response.Result);

                    // The update rewrites the whole row. The order, detail and Vano ids come from
                    // the App globals, and the stored type, parameter, sheet and text fields are
                    // carried over. ConDefecto takes the argument, and the date and time are
                    // restamped in the current culture's short date and long time formats.
                    this.dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = this.IdComponente,
                        IdTipoCadena = fichaTecnicaCadena.IdTipoCadena != 0 ? fichaTecnicaCadena.IdTipoCadena : 0,
                        IdTipoEstructura = fichaTecnicaCadena.IdTipoEstructura != 0 ? fichaTecnicaCadena.IdTipoEstructura : 0,
                        IdFichaTecnicaGeneral = fichaTecnicaCadena.IdFichaTecnicaGeneral != 0 ? fichaTecnicaCadena.IdFichaTecnicaGeneral : 0,
                        IdParametroCadena = fichaTecnicaCadena.IdParametroCadena != 0 ? fichaTecnicaCadena.IdParametroCadena : 0,
                        IdSubParametroCadena = fichaTecnicaCadena.IdSubParametroCadena != 0 ? fichaTecnicaCadena.IdSubParametroCadena : 0,
                        Numerico = fichaTecnicaCadena.Numerico != "" ? fichaTecnicaCadena.Numerico : "",
                        Observaciones = fichaTecnicaCadena.Observaciones != "" ? fichaTecnicaCadena.Observaciones : "",
                        Lista = fichaTecnicaCadena.Lista != "" ? fichaTecnicaCadena.Lista : "",
                        Archivo = fichaTecnicaCadena.Archivo != "" ? fichaTecnicaCadena.Archivo : "",
                        Texto = fichaTecnicaCadena.Texto != "" ? fichaTecnicaCadena.Texto : "",
                        ConDefecto = conDefecto,
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    });
                }
                else
                {

                    // A new row has IdFichaTecnicaCadena 0 and sets only the keys, ConDefecto and
                    // the timestamps; the sheet, type and parameter fields keep their defaults.
                    this.dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = this.IdComponente,
                        ConDefecto = conDefecto,
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    }, 2);
                }
            }
            catch (Exception Err)
            {
                // Rethrown as a plain Exception with the same message, which the catch in
                // SelectComponente then shows.
                throw new Exception(Err.Message);
            }
        }

    }
}
