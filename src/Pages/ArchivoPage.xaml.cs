/*
 * Takes a camera photo once every app-wide selection (work order list, work order, span,
 * component, technical sheet and chain parameter) is set. It names the photo from the current date
 * and the selected ids, then moves it into a temp folder supplied by a platform service. Finally
 * it previews the photo and sets App.globalSavedArchivo. Two helpers build the name parts: one
 * zero-pads day and month, the other strips whitespace from the registration.
 */
using CylaNo.Helpers;
using CylaNo.Interfaces;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CylaNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(true)]
    public partial class ArchivoPage : ContentPage
    {
        /// <summary>
        /// Holds the latest capture from the moment it is taken until it is disposed; each button
        /// press replaces it.
        /// </summary>
        private MediaFile file;

        public ArchivoPage()
        {
            InitializeComponent();

            try
            {
                // The try only covers attaching the handler, so exceptions thrown later inside the
                // async handler are not caught here.
                btnTomarFoto.Clicked += async (sender, args) =>
                {
                    // Every one of these selections feeds the file name, so if any is missing the
                    // camera is never opened.
                    if (App.globalListOrdenTrabajo != null && App.globalListOrdenTrabajo.Count > 0 && App.globalOrdenTrabajo != null &&
                        App.globalVano != null && App.globalComponente != null && App.globalFichaTecnicaGeneral != null && App.globalParametroCadena != null)
                    {
                        // Initialize has to run before the availability checks that follow.
                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await DisplayAlert(App.TitleApp, "La cámara no está disponible", "Aceptar");
                            return;
                        }
                        // Day 5, month 3, registration "AB 12" and ids 4, 7 and 9 give
                        // "F_05_03_<year>_AB12_479.jpg"; the three ids are joined with no
                        // separator.
                        string fileName = string.Format("F_{0}_{1}_{2}_{3}_{4}{5}{6}.jpg", AddZero(DateTime.Now.Day), AddZero(DateTime.Now.Month), DateTime.Now.Year,
                            QuitarEspacios(App.globalVano.Matricula), App.globalComponente.IdComponente, App.globalFichaTecnicaGeneral.IdFichaTecnicaGeneral, App.globalParametroCadena.IdParametroCadena);

                        file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                        {
                            Directory = "Fotos",
                            Name = fileName,
                            SaveToAlbum = false,
                            CompressionQuality = 75,
                            CustomPhotoSize = 50,
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 2000,
                            DefaultCamera = CameraDevice.Front
                        });
                        // Null when the user cancels the camera; nothing is moved and the saved
                        // flag keeps its value.
                        if (file == null)
                            return;

                        // The folder string is concatenated directly, so it must already end with
                        // a path separator.
                        string pathDestination = DependencyService.Get<IExportFilesToLocation>().GetFolderTemp() + fileName;
                        if (File.Exists(file.Path))
                        {
                            DependencyService.Get<IFileManager>().MoveFile(file.Path, pathDestination);
                        }
                        // The preview reads the photo where it was moved to.
                        Imagen.Source = ImageSource.FromFile(pathDestination);
                        await DisplayAlert(App.TitleApp, "Archivo almacenado en: " + pathDestination, "Aceptar");
                        file.Dispose();
                        App.globalSavedArchivo = true;
                    }
                    else
                    {
                        await CylaNo.Helpers.Process.ShowMessage(App.TitleApp, "Error: No se pudo recuperar el parámetro seleccionado anteriormente");
                    }
                };
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        private string AddZero(int pDate)
        {
            // Pads single digits, so 7 becomes "07" while 12 stays "12".
            if (pDate < 10)
                return string.Format("0{0}", pDate);
            else
                return pDate.ToString();
        }
        private string QuitarEspacios(string matricula)
        {
            string matriculaTrim = "";
            try
            {
                if (matricula != "")
                {
                    for (int i = 0; i < matricula.Length; i++)
                    {
                        // Drops each character that trims to empty, i.e. whitespace, so "AB 12"
                        // becomes "AB12".
                        if (matricula[i].ToString().Trim() != "")
                        {
                            matriculaTrim += matricula[i].ToString();
                        }
                    }
                }
            }
            catch
            {
                // A null registration throws at the Length access and ends up here, yielding an
                // empty string.
                matriculaTrim = "";
            }

            return matriculaTrim;
        }
    }
}
