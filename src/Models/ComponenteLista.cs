/*
 * Plain IdComponente and Descripcion pair, with no commands or data access.
 */
namespace CylaNo.Models
{
    public class ComponenteLista
    {
        public int IdComponente { get; set; }
        public string Descripcion { get; set; }
    }
}
