/*
 * Extends FichaTecnicaGeneral with a component label and a selection command used from a list.
 * Selecting first checks the order list, order, Vano and component held in static App fields. It
 * then marks this sheet's FichaTecnicaCadena row as having a defect, stores the sheet in
 * App.globalFichaTecnicaGeneral and opens ParametroCadenaPage. The row save follows the same
 * upsert pattern as in Componente, but it also keys on IdFichaTecnicaGeneral and uses mode 6 for
 * both the lookup and the insert.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CylaNo.Models
{
    public class FichaTecnicaGeneralLista : FichaTecnicaGeneral
    {
        private DataAccess dataAccess;
        private NavigationService navigationService;
        private MainViewModel mainViewModel;

        /// <summary>
        /// Label text only; the selection and save logic here never reads it.
        /// </summary>
        public string Componente { get; set; }

        /// <summary>
        /// Each instance creates its own NavigationService and DataAccess and looks up
        /// MainViewModel through GetInstance.
        /// </summary>
        public FichaTecnicaGeneralLista()
        {
            this.navigationService = new NavigationService();
            this.dataAccess = new DataAccess();
            this.mainViewModel = MainViewModel.GetInstance();
        }

        /// <summary>
        /// A new RelayCommand is built on every read of the property.
        /// </summary>
        public ICommand SelectFichaTecnicaGeneralCommand { get { return new RelayCommand(SelectFichaTecnicaGeneral); } }

        /// <summary>
        /// Because the method is async void, failures are caught and shown here, including those
        /// rethrown by the save.
        /// </summary>
        private async void SelectFichaTecnicaGeneral()
        {
            try
            {
                // App.globalComponente must be set beforehand by Componente's selection, and the
                // save dereferences App.globalVano and App.globalOrdenTrabajo, so all of them are
                // checked first.
                if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 && App.globalOrdenTrabajo != null && App.globalVano != null && App.globalComponente != null)
                {
                    // This path records SI without asking the user about a defect.
                    this.GuardarFichaTecnicaCadena_Componente("SI");

                    // Stored after the save and before the ParametroCadena view model is built and
                    // navigation starts.
                    App.globalFichaTecnicaGeneral = this;

                    mainViewModel.ParametroCadena = new ParametroCadenaViewModel(this, false);
                    await navigationService.Navigate("ParametroCadenaPage");
                }
                else await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err, 500);
            }
        }

        /// <summary>
        /// Upserts the row keyed by App.idxSelectOrdenTrabajo, the Vano, IdComponente and
        /// IdFichaTecnicaGeneral, using mode 6 for both the lookup and the insert.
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
                    IdComponente = this.IdComponente,
                    IdFichaTecnicaGeneral = this.IdFichaTecnicaGeneral
                }, 6);

                if (response.IsSuccess)
                {
                    // Result is cast to FichaTecnicaCadena twice, so a successful response must
                    // carry that type.
                    FichaTecnicaCadena fichaTecnicaCadena = ((FichaTecnicaCadena)response.Result);
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)response.Result).IdFichaTecnicaCadena;

                    // Rewrites the whole row: it carries over the stored type, parameter and text
                    // fields, sets ConDefecto from the argument and restamps the date and time.
                    this.dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = this.IdComponente,
                        IdFichaTecnicaGeneral = this.IdFichaTecnicaGeneral,
                        IdTipoCadena = fichaTecnicaCadena.IdTipoCadena != 0 ? fichaTecnicaCadena.IdTipoCadena : 0,
                        IdTipoEstructura = fichaTecnicaCadena.IdTipoEstructura != 0 ? fichaTecnicaCadena.IdTipoEstructura : 0,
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

                    // New rows take IdTipoCadena and IdTipoEstructura from the App selection
                    // indexes, whereas the insert in Componente leaves them at zero.
                    this.dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = this.IdComponente,
                        IdFichaTecnicaGeneral = this.IdFichaTecnicaGeneral,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        ConDefecto = conDefecto,
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    }, 6);
                }
            }
            catch (Exception Err)
            {
                // Rethrown with only the message, to be shown by the catch in
                // SelectFichaTecnicaGeneral.
                throw new Exception(Err.Message);
            }
        }
    }
}
