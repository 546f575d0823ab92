/*
 * Defines a single callback that receives an Exception to handle.
 */
using System;

namespace CylaNo.ViewModels
{
    public interface IErrorHandler
    {
        void HandleError(Exception ex);
    }
}
