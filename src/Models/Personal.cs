/*
 * Plain staff record holding an id, a name and the regional id it belongs to.
 */
namespace CylaNo.Models
{
    public class Personal
    {
        public int IdPersonal { get; set; }
        public string Nombre { get; set; }
        public int IdRegional { get; set; }
    }
}
