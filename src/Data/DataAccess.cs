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

        /// <summary>
        /// Deletes every local table in a fixed order and reports the outcome in a Response instead
        /// of throwing. Result is set only on success; on failure only the exception message is
        /// returned.
        /// </summary>
        public Response DeleteAllDataBase()
        {
            // Steps after a throwing delete are skipped, so earlier tables stay emptied while
            // later ones keep their rows.
            try
            {
                this.DeleteRegionales();
                this.DeletePersonales();
                this.DeleteTipoInspeccion();
                this.DeleteLineas();
                this.DeleteOrdenTrabajos();
                this.DeleteVanos();
                this.DeleteComponentes();
                this.DeleteFichasTecnicasGeneral();
                this.DeleteTipoCadenas();
                this.DeleteTipoEstructuras();
                this.DeleteParametroCadenas();
                this.DeleteSubParametroCadenas();
                this.DeleteFichaTecnicaCadenas();

                return new Response
                {
                    IsSuccess = true,
                    Message = "Base Datos Eliminada con éxito",
                    Result = "Base Datos Eliminada con éxito",
                };
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message,
                };
            }
        }

    }
}
