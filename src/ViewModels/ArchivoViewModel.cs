using System;
using System.Windows.Input;
using CylaNo.Helpers;
using CylaNo.Models;
using GalaSoft.MvvmLight.Command;

namespace CylaNo.ViewModels
{
    /// <summary>
    /// Foto (tomada en ArchivoPage) y observaciones de un parametro o sub-parametro en el vano,
    /// la orden de trabajo y el componente actuales.
    /// </summary>
    public class ArchivoViewModel : ValorFichaViewModel
    {
        #region Constructores
        public ArchivoViewModel(ParametroCadena parametroCadena) : base(null)
        {
            App.globalSavedArchivo = false;
        }
        public ArchivoViewModel(SubParametroCadena subParametroCadena) : base(subParametroCadena)
        {
            App.globalSavedArchivo = false;
        }
        #endregion
        #region Commands
        public ICommand GuardarCommand => new RelayCommand(Guardar);
        async void Guardar()
        {
            if (!App.globalSavedArchivo)
            {
                await Process.ShowMessage(App.TitleApp, "Es necesario tomar una Foto.");
                return;
            }
            // El mismo nombre con el que ArchivoPage guardo la foto en GetFolderTemp()
            string archivo = string.Format("F_{0:dd_MM_yyyy}_{1}_{2}{3}{4}.jpg", DateTime.Now, App.globalVano.Matricula.Replace(" ", ""),
                App.globalComponente.IdComponente, App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral, App.globalParametroCadena.IdParametroCadena);
            App.globalSavedArchivo = false;
            await GuardarValor(f => f.Archivo = archivo);
        }
        #endregion
    }
}
