// The phone-side implementations of the app's interfaces (on Android they live in the Android
// project): folders of the data folder (CYLANO_HOME, default ~/CylaNo), moving and deleting files,
// and the camera's QR reader, which reads the file named by CYLANO_QR.
using System;
using System.IO;
using System.Threading.Tasks;
using CylaNo.Interfaces;
using CylaNo.Services;

namespace CylaNo.Host
{
    /// <summary>Carpetas de la app; cada ruta termina en separador porque se le agrega el nombre del archivo.</summary>
    public class ExportFilesToLocation : IExportFilesToLocation
    {
        public static string Home =>
            Environment.GetEnvironmentVariable("CYLANO_HOME") is string home && home != ""
                ? home : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "CylaNo");

        public string GetFolderLocation() => Carpeta(Home);
        public string GetFolderTemp() => Carpeta(Path.Combine(Home, "Temp"));
        public string GetFolderFichaTecnica() => Carpeta(Path.Combine(Home, "FichaTecnica"));
        public string GetFolderFichaTecnicaDet(string nameFolder) => Carpeta(Path.Combine(Home, "FichaTecnica", nameFolder));

        static string Carpeta(string ruta)
        {
            Directory.CreateDirectory(ruta);
            return Path.GetFullPath(ruta).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }
    }

    public class FileManager : IFileManager
    {
        public void DeleteFile(string source)
        {
            if (File.Exists(source)) File.Delete(source);
        }

        public void MoveFile(string source, string destination)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
            File.Move(source, destination, true);
        }
    }

    /// <summary>Lector QR de la camara: devuelve el texto del archivo de CYLANO_QR, o null (lectura cancelada).</summary>
    public class QrScanningService : IQrScanningService
    {
        public Task<string> ScanAsync()
        {
            var archivo = Environment.GetEnvironmentVariable("CYLANO_QR");
            return Task.FromResult(string.IsNullOrEmpty(archivo) ? null : File.ReadAllText(archivo));
        }
    }
}
