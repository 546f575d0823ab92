/*
 * Represents one selectable parameter row and handles a tap on it. SelectParCadenaCommand runs
 * SelectParCadena, which first checks that the component's required type was chosen. It then calls
 * GuardarFichaTecnicaCadena_ParCadena to create or refresh the stored FichaTecnicaCadenaRealm for
 * the selection held in static App fields. Finally it looks up a sub-parameter for this parameter
 * and picks the next page: the sub-parameter page whenever one exists, otherwise the page matching
 * this parameter's own Tipo. Navigation only happens after the save returns.
 */
using CylaNo.Data;
using CylaNo.Helpers;
using CylaNo.Services;
using CylaNo.ViewModels;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Realms;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace CylaNo.Models
{
    public class ParametroCadena
    {
        /// <summary>
        /// Each instance builds its own DataAccess and NavigationService in the constructor. It
        /// also holds the MainViewModel, so the next page's view model can be set on it before
        /// navigating.
        /// </summary>
        private DataAccess dataAccess;
        private NavigationService navigationService;
        private MainViewModel mainViewModel;

        public int IdParametroCadena { get; set; }
        public int IdFichaTecnicaGeneral { get; set; }
        public string Descripcion { get; set; }
        public int Orden { get; set; }
        public string Tipo { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// Maps Estado to a hex color: "Pendiente" in any case gives "#ff4500", "En curso" gives
        /// "#ff8d00", and every other value gives "#00a513". Estado must be set before this is
        /// read, since ToUpper is called on it.
        /// </summary>
        public string TextColorEstado {
            get
            {
                string colorEstado = "";
                if (Estado.ToUpper() == "PENDIENTE")
                    colorEstado = "ff4500";
                else if (Estado.ToUpper() == "EN CURSO")
                    colorEstado = "ff8d00";
                else
                    colorEstado = "00a513";

                return string.Format($"#{colorEstado}");
            }
        }

        /// <summary>
        /// Starts true in the constructor. SelectParCadena sets it false when the found
        /// sub-parameter carries a real type, one that is neither empty nor "SIN TIPO".
        /// </summary>
        public bool IsVisibleTipo { get; set; }

        public ParametroCadena() { 
            dataAccess = new DataAccess();
            navigationService = new NavigationService();
            mainViewModel = MainViewModel.GetInstance();
            IsVisibleTipo = true;
        }

        public ICommand SelectParCadenaCommand
        {
            get
            {
                return new RelayCommand(SelectParCadena);
            }
        }

        /// <summary>
        /// async void because it runs from a RelayCommand; its errors are shown to the user here,
        /// since no caller can await it.
        /// </summary>
        private async void SelectParCadena()
        {
            try
            {
                //VALIDAR TIPO CADENA/ESTRUCTURA
                if (App.globalComponente?.IdComponente == 2) //CADENA
                {
                    if (App.idxSelectTipoCadena <= 0) //NO HA SELCCIONADO TIPO CADENA
                    {
                        await Process.ShowMessage(App.TitleApp, "Debe Seleccionar el Tipo de Cadena");
                        return;
                    }
                }
                else if (App.globalComponente?.IdComponente == 4) //TORRE
                {
                    if (App.idxSelectTipoEstructura <= 0) //NO HA SELCCIONADO TIPO ESTRUCTURA
                    {
                        await Process.ShowMessage(App.TitleApp, "Debe Seleccionar el Tipo de Estructura");
                        return;
                    }
                }

                // Stays empty when a sub-parameter is found but has no usable type. None of the
                // named branches below then match, so the final else opens the sub-parameter page.
                string TipoParametroSubParametro = "";

                // When any of these App globals is missing or the order list is empty, the method
                // ends with no message, saving and navigating nothing.
                if (App.globalListOrdenTrabajo != null &&
                    App.globalListOrdenTrabajo.Count > 0 &&
                    App.globalOrdenTrabajo != null &&
                    App.globalVano != null &&
                    App.globalComponente != null)
                {
                    //GUARDAR el el ParametroCadena 
                    GuardarFichaTecnicaCadena_ParCadena();

                    // Published globally before the view models below are created from this
                    // instance.
                    App.globalParametroCadena = this;
                    SubParametroCadena subParametro = new SubParametroCadena();

                    Response subParam = dataAccess.GetSubParametroCadenasByParametro(IdParametroCadena);
                    if (subParam.IsSuccess)
                    {
                        subParametro = (SubParametroCadena)subParam.Result;
                        if (!String.IsNullOrEmpty(subParametro.Tipo) && subParametro.Tipo.ToUpper() != "SIN TIPO")
                        {
                            TipoParametroSubParametro = subParametro.Tipo;
                            IsVisibleTipo = false;
                        }

                    }
                    else
                    {
                        // This parameter's own Tipo is used only when no sub-parameter was found.
                        // If it is null, the ToUpper below throws and the catch shows the error.
                        TipoParametroSubParametro = this.Tipo;
                    }

                    // Whenever subParam succeeded, every branch, the final else included, opens
                    // SubParametroCadenaPage. The type only selects ListaPage, TextoPage,
                    // ArchivoPage or NumericoPage when no sub-parameter exists. Example: Tipo
                    // "numerico" with no sub-parameter opens NumericoPage, while Tipo "Fecha"
                    // falls to the else and opens SubParametroCadenaPage.
                    if (TipoParametroSubParametro.ToUpper() == "LISTA")
                    {
                        if (subParam.IsSuccess)
                        {
                            mainViewModel.SubParametroCadena = new SubParametroCadenaViewModel(this);
                            await this.navigationService.Navigate("SubParametroCadenaPage");
                        }
                        else
                        {
                            mainViewModel.Lista = new ListaViewModel(this);
                            await this.navigationService.Navigate("ListaPage");
                        }

                    }
                    else if (TipoParametroSubParametro.ToUpper() == "TEXTO")
                    {
                        if (subParam.IsSuccess)
                        {
                            mainViewModel.SubParametroCadena = new SubParametroCadenaViewModel(this);
                            await this.navigationService.Navigate("SubParametroCadenaPage");
                        }
                        else
                        {
                            mainViewModel.Texto = new TextoViewModel(this);
                            await this.navigationService.Navigate("TextoPage");
                        }

                    }
                    else if (TipoParametroSubParametro.ToUpper() == "ARCHIVO")
                    {
                        if (subParam.IsSuccess)
                        {
                            mainViewModel.SubParametroCadena = new SubParametroCadenaViewModel(this);
                            await this.navigationService.Navigate("SubParametroCadenaPage");
                        }
                        else
                        {
                            mainViewModel.Archivo = new ArchivoViewModel(this);
                            await this.navigationService.Navigate("ArchivoPage");
                        }

                    }
                    else if (TipoParametroSubParametro.ToUpper() == "NUMERICO")
                    {
                        if (subParam.IsSuccess)
                        {
                            mainViewModel.SubParametroCadena = new SubParametroCadenaViewModel(this);
                            await this.navigationService.Navigate("SubParametroCadenaPage");
                        }
                        else
                        {
                            mainViewModel.Numerico = new NumericoViewModel(this);
                            await this.navigationService.Navigate("NumericoPage");
                        }

                    }
                    else
                    {
                        mainViewModel.SubParametroCadena = new SubParametroCadenaViewModel(this);
                        await this.navigationService.Navigate("SubParametroCadenaPage");
                    }
                }
            }
            catch (Exception err)
            {
                // Also receives the exception rethrown by GuardarFichaTecnicaCadena_ParCadena,
                // which carries only the original message.
                await Process.ShowErrorMessage(err, 500);
            }
        }

        /// <summary>
        /// Upserts the record for the current selection. It looks one up by internal order index,
        /// span, chain type, structure type, component and this parameter, updates it if found, and
        /// inserts a new one otherwise. IdOrdenTrabajo, IdOrdenTrabajoDetalle and
        /// IdFichaTecnicaGeneral are written but are not part of the lookup.
        /// </summary>
        private void GuardarFichaTecnicaCadena_ParCadena()
        {
            try
            {                
                int idFichaTecnicaCadena = 0;
                Response response = dataAccess.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm
                {
                    IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                    IdVano = App.globalVano.IdVano,
                    IdTipoCadena = App.idxSelectTipoCadena,
                    IdTipoEstructura = App.idxSelectTipoEstructura,
                    IdComponente = App.globalComponente.IdComponente,
                    IdParametroCadena = this.IdParametroCadena
                }, 3);
                if (response.IsSuccess)
                {
                    // The lookup result is the plain FichaTecnicaCadena model, read here for its
                    // id and its previously captured values.
                    idFichaTecnicaCadena = ((FichaTecnicaCadena)response.Result).IdFichaTecnicaCadena;
                    var fichaTecnicaCadena = (FichaTecnicaCadena)response.Result;
                    // Rewrites the key fields from the current App state and keeps the stored
                    // values, since each conditional below returns the stored value unchanged,
                    // null included. ConDefecto is reset to "SI", and the date and time are set to
                    // now on every tap.
                    dataAccess.UpdateFichaTecnicaCadena(idFichaTecnicaCadena, new FichaTecnicaCadenaRealm
                    {
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,
                        IdComponente = App.globalComponente.IdComponente,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        IdParametroCadena = this.IdParametroCadena, //LA MAS IMPORTANTE POR ESTO SE MIUESTRA O HACE ENFASIS EN EL LLAMADO
                        IdFichaTecnicaGeneral = this.IdFichaTecnicaGeneral,
                        IdSubParametroCadena = fichaTecnicaCadena.IdSubParametroCadena != 0 ? fichaTecnicaCadena.IdSubParametroCadena : 0,
                        Numerico = fichaTecnicaCadena.Numerico != "" ? fichaTecnicaCadena.Numerico : "",
                        Observaciones = fichaTecnicaCadena.Observaciones != "" ? fichaTecnicaCadena.Observaciones : "",
                        Lista = fichaTecnicaCadena.Lista != "" ? fichaTecnicaCadena.Lista : "",
                        Archivo = fichaTecnicaCadena.Archivo != "" ? fichaTecnicaCadena.Archivo : "",
                        Texto = fichaTecnicaCadena.Texto != "" ? fichaTecnicaCadena.Texto : "",
                        ConDefecto = "SI",
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    });
                }
                else
                {                    
                    // A new record carries only keys, ConDefecto "SI" and the current date and
                    // time. Its sub-parameter and value fields stay at their defaults (0 or null)
                    // until a later page fills them.
                    dataAccess.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm
                    {
                        IdFichaTecnicaCadena = 0,
                        IdOrdenTrabajoInterno = App.idxSelectOrdenTrabajo,
                        IdOrdenTrabajo = App.globalOrdenTrabajo.IdOrdenTrabajo,
                        IdOrdenTrabajoDetalle = App.globalOrdenTrabajo.IdOrdenTrabajoDetalle,
                        IdVano = App.globalVano.IdVano,                        
                        IdFichaTecnicaGeneral = this.IdFichaTecnicaGeneral,
                        IdComponente = App.globalComponente.IdComponente,
                        IdTipoCadena = App.idxSelectTipoCadena,
                        IdTipoEstructura = App.idxSelectTipoEstructura,
                        IdParametroCadena = this.IdParametroCadena, //LA MAS IMPORTANTE POR ESTO SE MIUESTRA O HACE ENFASIS EN EL LLAMADO                        
                        ConDefecto = "SI",
                        FechaRegistro = DateTime.Now.ToShortDateString(),
                        HoraRegistro = DateTime.Now.ToLongTimeString()
                    }, 5);
                }

            }
            catch (Exception err)
            {
                // Only the message is carried into the new Exception, so SelectParCadena's catch
                // shows that text without the original exception type or stack trace.
                throw new Exception(err.Message);
            }
        }

    }
}
