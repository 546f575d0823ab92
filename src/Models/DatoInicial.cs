/*
 * Plain holder for IdRegional, IdPersonal and the IsAdmin flag.
 */
namespace CylaNo.Models
{
    public class DatoInicial
    {
        public int IdRegional { get; set; }
        public int IdPersonal { get; set; }
        public bool IsAdmin { get; set; }
    }
}
