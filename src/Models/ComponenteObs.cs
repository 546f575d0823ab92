namespace CylaNo.Models
{
    /// <summary>
    /// Componente registrado con defecto, con el numero de su orden de trabajo, la matricula de
    /// su vano y sus observaciones.
    /// </summary>
    public class ComponenteObs
    {
        public string Descripcion { get; set; }
        public string NumOrdenTrabajo { get; set; }
        public string Matricula { get; set; }
        public string Observaciones { get; set; }
    }
}
