/*
 * Declares methods that return folder paths as strings; one takes a folder name.
 */
namespace CylaNo.Interfaces
{
    public interface IExportFilesToLocation
    {

        string GetFolderLocation();
        string GetFolderTemp();
        string GetFolderFichaTecnica();
        string GetFolderFichaTecnicaDet(string nameFolder);
    }
}
