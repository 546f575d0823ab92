/*
 * Reads, inserts, updates and deletes TipoCadenaRealm records in the Realm database configured by
 * Conexion.miConexion, answering every call with a Response instead of letting exceptions escape.
 * The readers copy each stored record into a new TipoCadena, so the data survives disposal of the
 * Realm instance opened for the call. InsertTipoCadena checks for a record with the same
 * Descripcion and NroCadenas, assigns the next id when the caller passes 0, and adds a copy.
 * InsertTipoCadenas calls InsertTipoCadena once per list item and counts the successes. The
 * deletes use explicit transactions that commit on success and roll back when an exception is
 * caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CylaNo.Helpers;
using CylaNo.Models;
using Realms;
using Xamarin.Forms;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        /// <summary>
        /// The id is matched with a query instead of Find, so an unknown id gives the not-found
        /// response with error code 10 rather than an exception.
        /// </summary>
        public Response GetTipoCadena(int id)
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       var data = new TipoCadena();
                       var parametros = _realm.All<TipoCadenaRealm>().Where(f =>
                        f.IdTipoCadena== id).FirstOrDefault();
                        if(parametros == null)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existe datos del Tipo de Cadena",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el dato del Tipo de Cadena"
                                }
                            };
                        }
                        else
                        {
                            // Only IdTipoCadena, Descripcion, NroCadenas and SiglaTipoCadena are
                            // copied; nothing else on TipoCadenaRealm is returned.
                            data = new TipoCadena()
                            {
                                IdTipoCadena = parametros.IdTipoCadena,
                                Descripcion = parametros.Descripcion,
                                NroCadenas = parametros.NroCadenas,
                                SiglaTipoCadena = parametros.SiglaTipoCadena,
                            };
                            return new Response
                            {
                                IsSuccess = true,
                                Message = "OK",
                                Result = data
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
        /// Unlike the parameter lists, no ordering is applied, so records come back in whatever
        /// order the Realm query yields.
        /// </summary>
        public Response GetTipoCadenas()
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       List<TipoCadena> data = new List<TipoCadena>();
                       var parametros = _realm.All<TipoCadenaRealm>();
                        // Count runs on the live query; zero records returns the failure response,
                        // so an empty table never produces an empty list.
                        if(parametros.Count() == 0)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existes datos de Tipo de Cadenas",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el datos de Tipo de Cadenas"
                                }
                            };
                        }
                        else
                        {
                            // Each record is copied while the instance is still open; reading the
                            // managed objects after the using block ends would fail.
                            foreach (var par in parametros)
                            {
                                data.Add(new TipoCadena()
                                {
                                    IdTipoCadena = par.IdTipoCadena,
                                    Descripcion = par.Descripcion,
                                    NroCadenas = par.NroCadenas,
                                    SiglaTipoCadena = par.SiglaTipoCadena,
                                });
                            }
                            
                            return new Response
                            {
                                IsSuccess = true,
                                Message = "OK",
                                Result = data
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
        /// On a duplicate, the method returns IsSuccess false with parametro unchanged as Result.
        /// On success, parametro is returned with its id filled in.
        /// </summary>
        public Response InsertTipoCadena(TipoCadenaRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Only Descripcion and NroCadenas decide a duplicate. SiglaTipoCadena is
                        // not compared, so a record with a different sigla but the same
                        // description and count is rejected.
                        var existReg = _realm.All<TipoCadenaRealm>().Where(f => f.Descripcion == parametro.Descripcion 
                                                                        && f.NroCadenas == parametro.NroCadenas).Count();                        
                        if (existReg > 0)
                            isValidInsert = false;
                    }
                    catch(Exception err)
                    {
                        // A failure while checking for duplicates is only printed, and the insert
                        // proceeds as though the record were new.
                        System.Console.WriteLine(err.Message);
                        isValidInsert = true;
                    }
                    
                    if(isValidInsert == true)
                    {
                        // The next id is computed only when the caller passes 0; any other id is
                        // stored as given.
                        if(parametro.IdTipoCadena == 0)
                        {
                            if(_realm.All<TipoCadenaRealm>().ToList().Count == 0)
                                parametro.IdTipoCadena = 1;
                            else
                            {
                                // For example, with stored ids 2, 3 and 7, the highest is 7 and
                                // the new record becomes 8, so ids freed by deletions are never
                                // reused.
                                var id = _realm.All<TipoCadenaRealm>().OrderBy(a => a.IdTipoCadena).LastOrDefault().IdTipoCadena;
                                
                                // Keeps 0 from ever being assigned: a highest id of 0 becomes 1.
                                var newId = id == 0 ? 1 : id + 1;
                                parametro.IdTipoCadena = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // With update: false, Add does not overwrite an object that has the
                            // same primary key. Realm throws instead, and the outer catch returns
                            // the message.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new TipoCadenaRealm
                            {
                                IdTipoCadena = parametro.IdTipoCadena,
                                Descripcion = parametro.Descripcion,
                                NroCadenas = parametro.NroCadenas,
                                SiglaTipoCadena = parametro.SiglaTipoCadena
                            }, update: false);
                        });
                        // Result is the caller's object, not the stored copy, so later changes to
                        // it do not reach the database.
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro del Tipo de Cadena Insertado",
                            Result = parametro
                        };
                    }
                    else
                    {
                        // Result here is the caller's object as passed in, so the caller can see
                        // which record was rejected.
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "Registro existente, no es posible insertar.",
                            Result = parametro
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
         /// Each item goes through InsertTipoCadena, which opens its own Realm instance and writes
         /// in its own transaction, so items inserted before a failing one stay stored. For
         /// example, with four items of which two are duplicates, i ends at 2. The response is then
         /// IsSuccess true with the whole list as Result, including the two rejected items.
         /// </summary>
         public Response InsertTipoCadenas(List<TipoCadenaRealm> parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    int i = 0;
                    foreach(var p in parametros)
                    {
                        // Items accepted with IdTipoCadena 0 get their ids assigned in place, so
                        // the list returned in Result shows those ids.
                        if(InsertTipoCadena(p).IsSuccess)
                        {
                            i = i + 1;
                        }
                    }
                    // An empty list leaves i at 0 and is reported as a failure as well; a null
                    // list throws in foreach and comes back through the catch.
                    if(i>0)
                    {
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de Tipo de Cadenas Insertados",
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
        /// Updates only Descripcion and NroCadenas of the record whose primary key is id;
        /// SiglaTipoCadena and parametros.IdTipoCadena are not applied. An unknown id leaves upd
        /// null, so the first assignment throws and the catch returns the exception message.
        /// </summary>
        public Response UpdateTipoCadena(int id, TipoCadenaRealm parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    var upd = _realm.Find<TipoCadenaRealm>(id);
                    // Properties of a managed object can change only within a write transaction,
                    // so the assignments have to run inside Write.
                    _realm.Write(() =>
                    {
                        upd.Descripcion = parametros.Descripcion;
                        upd.NroCadenas = parametros.NroCadenas;
                        _realm.Add(upd, update: true);                
                    });

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "Registro del Tipo de Cadena Actualizado",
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
        /// Finds the record by primary key inside an open transaction. An absent id still returns
        /// IsSuccess true and Result true, and only Message shows that nothing was removed.
        /// </summary>
        public Response DeleteTipoCadena(int id)
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                var data = _realm.Find<TipoCadenaRealm>(id);
                                if(data is object)
                                {
                                    _realm.Remove(data);
                                    // Commit makes the removal permanent; success is reported only
                                    // after it returns.
                                    trans.Commit();
                                    return new Response
                                    {
                                        IsSuccess = true,
                                        Message = "Registro del Tipo de Cadena Eliminado",
                                        Result = true
                                    };
                                }
                                else
                                {
                                    // Returning without Commit leaves the transaction unchanged,
                                    // and the using block disposes it.
                                    return new Response
                                    {
                                        IsSuccess = true,
                                        Message = "Ningún Registro para Eliminar",
                                        Result = true
                                    };
                                }
                            }
                            catch(Exception err)
                            {                             
                                // Rollback undoes the Remove if the exception came after it, so a
                                // failed delete leaves the record in place.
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
                    // Reached when opening the Realm or beginning the transaction throws, before
                    // the inner catch applies.
                    return new Response
                    { 
                        IsSuccess = false,
                        Message = err.Message 
                    };
                }  
        }
        /// <summary>
        /// Removes every TipoCadenaRealm in one transaction, and reports success even when the
        /// table was already empty.
        /// </summary>
        public Response DeleteTipoCadenas()
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                _realm.RemoveAll<TipoCadenaRealm>();
                                trans.Commit();
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Registros de los Tipo de Cadenas Eliminados",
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
