/*
 * Reads the value lists from the local Realm database into plain Lista objects that hold only id
 * and description, so the list stays readable after the instance is disposed. An empty table and
 * any exception both come back as IsSuccess false; only the empty table sets error code 10.
 */
using CylaNo.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        /// <summary>
        /// Items de las listas de valores (ListaPage). Una tabla vacia se informa como falla.
        /// </summary>
        public Response GetListas()
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    List<Lista> retorno = new List<Lista>();
                    var todo = _realm.All<ListaRealm>();

                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existen datos de las Listas", Error = new Errores { codMessage = 10, descMessage = "No existen datos de las Listas" } };

                    }
                    foreach (var item in todo)
                    {
                        retorno.Add(new Lista
                        {
                            IdLista = item.IdLista,
                            Descripcion = item.Descripcion
                        });
                    }

                    // Items keep the stored enumeration order, since no sorting is applied.
                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                // The exception message is the only detail here; Error stays unset.
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
    }
}
