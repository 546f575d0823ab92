namespace CylaNo.Interfaces
{
    /// <summary>
    /// Interface para cerrar la app. Creada solo por migrar de UWP a Forms
    /// el evento system.exit
    /// </summary>
    public interface ICloseApplication
    {
        /// <summary>
        /// Each platform supplies the implementation, since shared code has no portable way to
        /// exit.
        /// </summary>
        void closeApplication();
    }
}
