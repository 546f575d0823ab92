/*
 * Manages TipoEstructuraRealm records in the Realm database opened from Conexion.miConexion. Every
 * method opens and disposes its own Realm instance and returns a Response, turning caught
 * exceptions into IsSuccess false with the exception message. Lookups copy records into new
 * TipoEstructura objects. Inserts treat Descripcion as the uniqueness key and number new records
 * after the highest stored id, and the batch insert repeats the single insert for each item. The
 * update replaces the description, and the deletes remove one record or all of them inside an
 * explicit transaction.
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
        /// A missing id returns IsSuccess false with Error code 10 and no Result. A present id
        /// returns a TipoEstructura with only IdTipoEstructura and Descripcion copied.
        /// </summary>
        public Response GetTipoEstructura(int id)
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       var data = new TipoEstructura();
                       var parametros = _realm.All<TipoEstructuraRealm>().Where(f =>
                        f.IdTipoEstructura== id).FirstOrDefault();
                        if(parametros == null)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existe datos del Tipo de Estructura",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el dato del Tipo de Estructura"
                                }
                            };
                        }
                        else
                        {
                            data = new TipoEstructura()
                            {
                                IdTipoEstructura = parametros.IdTipoEstructura,
                                Descripcion = parametros.Descripcion,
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
        /// Copies every stored TipoEstructuraRealm, unordered, into a new list. An empty table is
        /// reported as a failure with error code 10 instead of an empty success.
        /// </summary>
        public Response GetTipoEstructuras()
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       List<TipoEstructura> data = new List<TipoEstructura>();
                       var parametros = _realm.All<TipoEstructuraRealm>();
                        if(parametros.Count() == 0)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existes datos de Tipo de Estructuras",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el datos de Tipo de Estructuras"
                                }
                            };
                        }
                        else
                        {
                            // The copies are built before the Realm instance is disposed, because
                            // the managed objects cannot be read once the using block exits.
                            foreach (var par in parametros)
                            {
                                data.Add(new TipoEstructura()
                                {
                                    IdTipoEstructura = par.IdTipoEstructura,
                                    Descripcion = par.Descripcion,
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
        /// Descripcion alone decides whether the record already exists. On a match, the caller gets
        /// IsSuccess false and its own object back as Result.
        /// </summary>
        public Response InsertTipoEstructura(TipoEstructuraRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // The comparison is exact string equality, so descriptions that differ
                        // only in letter case count as different and are both inserted.
                        var existReg = _realm.All<TipoEstructuraRealm>().Where(f => f.Descripcion == parametro.Descripcion)                                                                       
                                                                        .Count();                        
                        if (existReg > 0)
                            isValidInsert = false;
                    }
                    catch(Exception err)
                    {
                        // When the existence check throws, the message goes to the console and
                        // isValidInsert stays true, so the record is still written.
                        System.Console.WriteLine(err.Message);
                        isValidInsert = true;
                    }
                    
                    if(isValidInsert == true)
                    {
                        // A caller-supplied nonzero IdTipoEstructura is kept; only 0 triggers
                        // numbering.
                        if(parametro.IdTipoEstructura == 0)
                        {
                            // An empty table starts numbering at 1.
                            if(_realm.All<TipoEstructuraRealm>().ToList().Count == 0)
                                parametro.IdTipoEstructura = 1;
                            else
                            {
                                // Sorting by id and taking the last element gives the largest id.
                                // For example, with stored ids 1, 4 and 9, the new record gets 10.
                                var id = _realm.All<TipoEstructuraRealm>().OrderBy(a => a.IdTipoEstructura).LastOrDefault().IdTipoEstructura;
                                
                                var newId = id == 0 ? 1 : id + 1;
                                // The assigned id is written back onto the caller's object, which
                                // is what the success Response returns.
                                parametro.IdTipoEstructura = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // With update: false, Realm throws rather than overwrite an object
                            // with the same primary key, and the outer catch reports it.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new TipoEstructuraRealm { IdTipoEstructura = parametro.IdTipoEstructura, Descripcion = parametro.Descripcion }, update: false);
                        });
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro del Tipo de Estructura Insertado",
                            Result = parametro
                        };
                    }
                    else
                    {
                        // A rejected object comes back untouched, still with id 0 if it arrived
                        // with 0, because numbering happens only after the duplicate check passes.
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
         /// Runs InsertTipoEstructura once per item, each in its own Realm instance and write
         /// transaction, so accepted items stay stored whatever happens to the rest. The batch
         /// counts as a success when at least one item went in. For example, of five items with
         /// three duplicate descriptions, i reaches 2 and all five come back in Result.
         /// </summary>
         public Response InsertTipoEstructuras(List<TipoEstructuraRealm> parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    int i = 0;
                    foreach(var p in parametros)
                    {
                        // The per-item message is discarded; only the success flag affects the
                        // count.
                        if(InsertTipoEstructura(p).IsSuccess)
                        {
                            i = i + 1;
                        }
                    }
                    // An empty or null list never reaches success: an empty list leaves i at 0,
                    // and a null list throws in foreach and is caught.
                    if(i>0)
                    {
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de Tipo de Estructuras Insertados",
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
        /// Only Descripcion is taken from parametros, and its IdTipoEstructura is ignored in favour
        /// of id. If id matches nothing, Find returns null, the assignment throws, and the catch
        /// reports it.
        /// </summary>
        public Response UpdateTipoEstructura(int id, TipoEstructuraRealm parametros)
        {
            try
            {
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    var upd = _realm.Find<TipoEstructuraRealm>(id);
                    // Setting a property on the managed upd is permitted only within a write
                    // transaction, hence the Write block.
                    _realm.Write(() =>
                    {
                        upd.Descripcion = parametros.Descripcion;
                        _realm.Add(upd, update: true);                
                    });

                    // Result is true rather than the updated record, so a caller that needs the
                    // stored values must read them again, for example through GetTipoEstructura.
                    return new Response
                    {
                        IsSuccess = true,
                        Message = "Registro del Tipo de Estructura Actualizado",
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
        /// Looks up by primary key inside a transaction. Success with Result true is returned both
        /// when the record is removed and when none existed.
        /// </summary>
        public Response DeleteTipoEstructura(int id)
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                var data = _realm.Find<TipoEstructuraRealm>(id);
                                if(data is object)
                                {
                                    _realm.Remove(data);
                                    trans.Commit();
                                    return new Response
                                    {
                                        IsSuccess = true,
                                        Message = "Registro del Tipo de Estructura Eliminado",
                                        Result = true
                                    };
                                }
                                else
                                {
                                    // Nothing was changed, so the transaction is disposed by the
                                    // using block without Commit.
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
                                // Rollback discards any removal made before the exception, so the
                                // table is left as it was.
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
                    // Catches failures from opening the Realm or beginning the transaction, which
                    // happen outside the inner try.
                    return new Response
                    { 
                        IsSuccess = false,
                        Message = err.Message 
                    };
                }  
        }
        /// <summary>
        /// Empties the TipoEstructuraRealm table in a single transaction; success is reported even
        /// if it held no records.
        /// </summary>
        public Response DeleteTipoEstructuras()
        {
            try
                {
                    using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                    {
                        using (var trans = _realm.BeginWrite())
                        {
                            try
                            {
                                _realm.RemoveAll<TipoEstructuraRealm>();
                                trans.Commit();
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Registros de los Tipo de Estructuras Eliminados",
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
