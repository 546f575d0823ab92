/*
 * Writes FichaTecnicaGeneralRealm records to the Realm database configured by Conexion.miConexion
 * through four operations: a batch insert, an update by primary key, a single delete and a delete
 * of every record. Each method opens its own Realm instance in a using block, so no state is
 * shared between calls. Every outcome, including a caught exception, comes back as a Response
 * instead of being thrown. The batch insert hands each item to InsertFichaTecnicaGeneral and
 * counts the successes. Both deletes run inside explicit write transactions that are committed on
 * success and rolled back when an exception is caught.
 */
using System;
using System.Collections.Generic;
using CylaNo.Helpers;
using CylaNo.Models;
using Realms;
using Xamarin.Forms;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        /// <summary>
        /// Success is reported as soon as one item goes in. For example, with three items of which
        /// one succeeds, i ends at 1, and the whole input list is returned as Result with IsSuccess
        /// true. An empty list leaves i at 0 and gives the failure response. A null list makes
        /// foreach throw, and the catch turns that into a failure carrying the exception message.
        /// </summary>
        public Response InsertFichasTecnicasGeneral(List<FichaTecnicaGeneralRealm> parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    int i = 0;
                    foreach(var p in parametros)
                    {
                        // Only IsSuccess of each per-item Response is read and its message is
                        // dropped, so the result does not say which items were rejected.
                        if(InsertFichaTecnicaGeneral(p).IsSuccess)
                        {
                            i = i + 1;
                        }
                    }
                    if(i>0)
                    {
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de la Ficha Tecnica General Insertados",
                            Result = parametros
                        };
                    }
                    else
                    {
                        // Nothing was inserted, so the batch is reported as a failure.
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No se Registraron todos los datos."
                        };
                    }
                }
            }
            catch(Exception err)
            {                             
                return new Response
                { 
                    IsSuccess = false,
                    Message = err.Message 
                };
            }
            
        }
        /// <summary>
        /// Copies IdComponente and NombreFichaTecnica from parametros onto the stored record whose
        /// primary key is id; other fields of parametros are not applied. If no record has that id,
        /// Find returns null, the first assignment throws inside Write, and the catch returns
        /// IsSuccess false with the exception message.
        /// </summary>
        public Response UpdateFichaTecnicaGeneral(int id, FichaTecnicaGeneralRealm parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    var upd = _realm.Find<FichaTecnicaGeneralRealm>(id);
                    // upd is a managed object, and Realm lets its properties change only inside a
                    // write transaction, which is why the assignments sit in this Write block.
                    _realm.Write(() =>
                    {
                        upd.IdComponente = parametros.IdComponente;
                        upd.NombreFichaTecnica = parametros.NombreFichaTecnica;
                        _realm.Add(upd, update: true);                
                    });

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "Registro de la Ficha Tecnica General Actualizado",
                        Result = true
                    };
                }
            }
            catch(Exception err)
            {                             
                return new Response
                { 
                    IsSuccess = false,
                    Message = err.Message 
                };
            }            
        }
        /// <summary>
        /// Deleting an id that does not exist is not an error: it also returns IsSuccess true and
        /// Result true, and only Message tells the two cases apart.
        /// </summary>
        public Response DeleteFichaTecnicaGeneral(int id)
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                var data = _realm.Find<FichaTecnicaGeneralRealm>(id);
                                if(data != null)
                                {
                                    _realm.Remove(data);
                                    trans.Commit();
                                    return new Response
                                    {
                                        IsSuccess = true,
                                        Message = "Registro de la Ficha Tecnica General Eliminado",
                                        Result = true
                                    };
                                }
                                else
                                {
                                    // No Commit runs on this path; the transaction changed nothing
                                    // and is disposed by the using block.
                                    return new Response
                                    {
                                        IsSuccess = true,
                                        Message = "Ningún Registro de la Ficha Tecnica General para Eliminar",
                                        Result = true
                                    };
                                }
                            }
                            catch(Exception err)
                            {                             
                                // Rollback discards the Remove if the exception came after it, so
                                // a failed delete leaves the record in place.
                                trans.Rollback();
                                return new Response
                                { 
                                    IsSuccess = false,
                                    Message = err.Message 
                                };
                            }  
                        }
                    }
                }
                catch(Exception err)
                {                             
                    return new Response
                    { 
                        IsSuccess = false,
                        Message = err.Message 
                    };
                }  
        }
        /// <summary>
        /// Clears the whole FichaTecnicaGeneralRealm table in one transaction; on an already empty
        /// table it still reports success.
        /// </summary>
        public Response DeleteFichasTecnicasGeneral()
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                _realm.RemoveAll<FichaTecnicaGeneralRealm>();
                                trans.Commit();
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Registros de las Fichas Tecnicas General Eliminados",
                                    Result = true
                                };
                            }
                            catch(Exception err)
                            {                             
                                trans.Rollback();
                                return new Response
                                { 
                                    IsSuccess = false,
                                    Message = err.Message 
                                };
                            }  
                        }
                    }
                }
                catch(Exception err)
                {                             
                    return new Response
                    { 
                        IsSuccess = false,
                        Message = err.Message 
                    };
                }  

        }
    }
}
