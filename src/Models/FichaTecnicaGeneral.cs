/*
 * Plain FichaTecnicaGeneral holding its name, sigla and the IdComponente it belongs to.
 */
namespace CylaNo.Models
{
    public class FichaTecnicaGeneral
    {
        public int IdFichaTecnicaGeneral { get; set; }
        public int IdComponente { get; set; }
        public string NombreFichaTecnica { get; set; }
        public string SiglaFichaTecnica { get; set; }
    }
}
