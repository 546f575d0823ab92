/*
 * A result envelope holding a success flag, a message, error details and an untyped payload that
 * callers cast.
 */
namespace CylaNo.Models
{
    public class Response
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public Errores Error { get; set; }
        public object Result { get; set; }
    }
}
