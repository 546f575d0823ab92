/*
 * Pairs a short message code with its description text.
 */
namespace CylaNo.Models
{
    public class Errores
    {
        public short codMessage { get; set; }
        public string descMessage { get; set; }
    }
}
