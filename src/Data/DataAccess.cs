/*
 * Empties the local database table by table in a fixed order and reports the outcome as a
 * Response. DeleteAllDataBase calls this partial class's per-table delete methods one after
 * another, checking IsSuccess between steps, and turns any thrown exception into a failed Response
 * carrying the exception's message.
 */
using CylaNo.Models;
using System;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        private String dbName = "InspeccionDB5";

        public DataAccess()
        {
        }

        public Response DeleteAllDataBase()
        {
            // Steps after a failing delete are skipped, so earlier tables stay emptied while
            // later ones keep their rows; the failing delete's response is returned.
            try
            {
                Response res = this.DeleteRegionales();
                if (res.IsSuccess) res = this.DeletePersonales();
                if (res.IsSuccess) res = this.DeleteTipoInspecciones();
                if (res.IsSuccess) res = this.DeleteLineas();
                if (res.IsSuccess) res = this.DeleteOrdenTrabajos();
                if (res.IsSuccess) res = this.DeleteVanos();
                if (res.IsSuccess) res = this.DeleteComponentes();
                if (res.IsSuccess) res = this.DeleteFichasTecnicasGeneral();
                if (res.IsSuccess) res = this.DeleteTipoCadenas();
                if (res.IsSuccess) res = this.DeleteTipoEstructuras();
                if (res.IsSuccess) res = this.DeleteParametroCadenas();
                if (res.IsSuccess) res = this.DeleteSubParametroCadenas();
                if (res.IsSuccess) res = this.DeleteFichaTecnicaCadenas();
                // Once a step fails, every later check is false, so res still holds that first
                // failure here.
                if (!res.IsSuccess) return res;

                // On success, Message and Result both carry the same confirmation text, so a
                // caller reading either field gets it.
                return new Response
                {
                    IsSuccess = true,
                    Message = "Base Datos Eliminada con éxito",
                    Result = "Base Datos Eliminada con éxito",
                };
            }
            catch (Exception ex)
            {
                // An exception from any delete step ends up here. Tables emptied before the throw
                // stay empty, and Result is not assigned.
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message,
                };
            }
        }

    }
}
