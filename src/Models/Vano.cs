/*
 * Models one span of a line, with its position, structure and chain data, and lets the user pick
 * it from a list through SelectVanoCommand. Selection goes ahead only when
 * App.globalListOrdenTrabajo holds work orders, and then asks whether a defect was found. A yes
 * stores this span in App globals and opens the components page with a new ComponentesViewModel. A
 * no writes a technical chain sheet marked "NO" for every work order in the global list and resets
 * the app to a new MasterPage.
 */
using CylaNo.Services;
using CylaNo.ViewModels;
using GalaSoft.MvvmLight.Command;
using CylaNo.Helpers;
using CylaNo.Data;
using System;
using CylaNo.Pages;
using Xamarin.Forms;

namespace CylaNo.Models
{
    public class Vano
    {
        DataAccess dataAccess;
        NavigationService navigationService;
        MainViewModel mainViewModel;

        public int IdVano { get; set; }

        public string Matricula { get; set; }

        public int IdLinea { get; set; }

        public string Longitud { get; set; }

        public int Orden { get; set; }

        public string CoordenadasS { get; set; }

        public string CoordenadasW { get; set; }

        public string TipoTerna { get; set; }

        public string TipoEstructura { get; set; }

        public string ModeloEstructura { get; set; }

        public int NroCadenas { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public string Altitude { get; set; }

        public string Distancia { get; set; }

        public Vano()
        {
            this.navigationService = new NavigationService();
            this.dataAccess = new DataAccess();
            this.mainViewModel = MainViewModel.GetInstance();
        }

        public System.Windows.Input.ICommand SelectVanoCommand => new RelayCommand(SelectVano);

        private async void SelectVano()
        {
            try
            {
                // A null or empty global list means the earlier selection was lost, so the user is
                // told rather than continuing with no work orders to record against.
                if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0)
                {
                    bool answer = await Process.ShowMessageQuestion(App.TitleApp, "¿Ha encontrado algún defecto en el Nodo?");
                    if (answer)
                    {
                        // Both globals are set before navigating so later pages know which span is
                        // being inspected and that it was marked as defective.
                        App.globalVano = this;
                        App.globalConDefectoVano = true;
                        this.mainViewModel.Componentes = new ComponentesViewModel(this, false);
                        await navigationService.Navigate("ComponentesPage");
                    }
                    else
                    {

                        // This runs synchronously before the page swap. If it throws, the catch
                        // below shows the error and the main page is not replaced.
                        GuardarFichaTecnicaCadena_Vano("NO");

                        App.globalConDefectoVano = false;
                        this.mainViewModel.UserPage = new UserPageViewModel();
                        // Assigning Application.Current.MainPage replaces the whole page
                        // hierarchy. UserPage gets a new view model just before this.
                        Application.Current.MainPage = new MasterPage();
                    }
                }
                else
                {
                    await Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                }
            }
            catch (Exception err)
            {
                await Process.ShowErrorMessage(err);
            }

        }

        private void GuardarFichaTecnicaCadena_Vano(string conDefecto)
        {
            try
            {
                int idFichaTecnicaCadena = 0;
                foreach (OrdenTrabajoView o in App.globalListOrdenTrabajo)
                {
                    // Looks up an existing sheet for this work order detail, work order and span.
                    // For example, with two work orders in the list the loop does two lookups and
                    // writes two records.
                    Response responseFichaTecnica = this.dataAccess.GetFichaTecnicaCadenaByParametros2(
                        new FichaTecnicaCadenaRealm
                        {
                            IdOrdenTrabajoDetalle = o.IdOrdenTrabajoDetalle,
                            IdOrdenTrabajo = o.IdOrdenTrabajo,
                            IdVano = this.IdVano
                        });

                    if (responseFichaTecnica.IsSuccess)
                    {
                        // On success, Result is cast to FichaTecnicaCadena. The update keeps the
                        // stored chain type, parameter and value fields and replaces only the
                        // defect flag and the registration date and time.
                        idFichaTecnicaCadena = ((FichaTecnicaCadena)responseFichaTecnica.Result).IdFichaTecnicaCadena;
                        FichaTecnicaCadena fichaTecnica = (FichaTecnicaCadena)responseFichaTecnica.Result;
                        dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm()
                        {
                            IdOrdenTrabajoInterno = o.IdOrdenTrabajoInterno,
                            IdOrdenTrabajo = o.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = o.IdOrdenTrabajoDetalle,
                            IdVano = this.IdVano, // Id VANO
                            IdTipoCadena = (fichaTecnica.IdTipoCadena != 0 ? fichaTecnica.IdTipoCadena : 0),
                            IdParametroCadena = (fichaTecnica.IdParametroCadena != 0 ? fichaTecnica.IdParametroCadena : 0),
                            IdSubParametroCadena = (fichaTecnica.IdSubParametroCadena != 0 ? fichaTecnica.IdSubParametroCadena : 0),
                            Numerico = (fichaTecnica.Numerico != "" ? fichaTecnica.Numerico : ""),
                            Observaciones = (fichaTecnica.Observaciones != "" ? fichaTecnica.Observaciones : ""),
                            Lista = (fichaTecnica.Lista != "" ? fichaTecnica.Lista : ""),
                            Archivo = (fichaTecnica.Archivo != "" ? fichaTecnica.Archivo : ""),
                            Texto = (fichaTecnica.Texto != "" ? fichaTecnica.Texto : ""),
                            ConDefecto = conDefecto, // CONDEFECTO
                            FechaRegistro = DateTime.Now.ToShortDateString(), // FECHA REGISTRO
                            HoraRegistro = DateTime.Now.ToLongTimeString() // HORA REGISTRO
                        });
                    }
                    else
                    {
                        // When no sheet matches, a new one is inserted carrying only the
                        // identifiers, the defect flag and the current date and time.
                        dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm()
                        {
                            IdFichaTecnicaCadena = 0,
                            IdOrdenTrabajoInterno = o.IdOrdenTrabajoInterno,
                            IdOrdenTrabajo = o.IdOrdenTrabajo,
                            IdOrdenTrabajoDetalle = o.IdOrdenTrabajoDetalle,
                            IdVano = this.IdVano,
                            ConDefecto = conDefecto,
                            FechaRegistro = DateTime.Now.ToShortDateString(),
                            HoraRegistro = DateTime.Now.ToLongTimeString()
                        }, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with only the original message, so the catch in SelectVano reports it
                // to the user.
                throw new Exception(ex.Message);
            }
        }
    }
}
