namespace CylaNo.Interfaces
{
    /// <summary>
    /// Clase que administra File manage, creado solo para mantener directivas using
    /// ya que las clases no se crean para ser reutilizadas
    /// </summary>
    public interface IFileManager
    {
        void DeleteFile(string source);
        /// <summary>
        /// Paths are platform-specific; callers should take them from IExportFilesToLocation.
        /// </summary>
        void MoveFile(string source, string destination);
    }
}
