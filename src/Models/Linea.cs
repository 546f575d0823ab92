/*
 * Plain Linea model with its Nombre, Matricula, Sigla and owning IdRegional.
 */
namespace CylaNo.Models
{
    public class Linea
    {
        public int IdLinea { get; set; }       
        public string Nombre { get; set; }
        public string Matricula { get; set; }
        public int IdRegional { get; set; }
        public string Sigla { get; set; }

    }
}
