/*
 * Reads and inserts ParametroCadenaRealm records in the Realm database opened from
 * Conexion.miConexion. The three readers copy stored records field by field into new
 * ParametroCadena objects before the using block disposes the Realm instance, so callers get data
 * that no longer depends on an open database. They report an empty result as a failure with error
 * code 10 rather than as an empty success. The insert rejects a record whose Descripcion, Orden
 * and IdFichaTecnicaGeneral match an existing one, assigns the next id when the caller leaves it
 * at 0, and writes a copy.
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
        /// Looks the record up with a query on IdParametroCadena, so a missing id yields null and
        /// the not-found response rather than an exception.
        /// </summary>
        public Response GetParametroCadena(int id)
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       var data = new ParametroCadena();
                       var parametros = _realm.All<ParametroCadenaRealm>().Where(f =>
                        f.IdParametroCadena== id).FirstOrDefault();
                        if(parametros == null)
                        {
                            // Error is filled only on the not-found paths; the catch below sets
                            // Message alone.
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existe datos del Parametro Cadena",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el dato del Parametro Cadena"
                                }
                            };
                        }
                        else
                        {
                            // The copy carries IdFichaTecnicaGeneral, Descripcion, Orden and Tipo
                            // along with the id; a field added to ParametroCadenaRealm is not
                            // returned until it is mapped here.
                            data = new ParametroCadena()
                            {
                                IdParametroCadena = parametros.IdParametroCadena,
                                IdFichaTecnicaGeneral = parametros.IdFichaTecnicaGeneral,
                                Descripcion = parametros.Descripcion,
                                Orden = parametros.Orden,
                                Tipo = parametros.Tipo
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
        /// Returns every parameter across all IdFichaTecnicaGeneral values, sorted by Orden
        /// ascending; records that share an Orden value have no tie-break defined here.
        /// </summary>
        public Response GetParametroCadenas()
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       List<ParametroCadena> data = new List<ParametroCadena>();
                       var parametros = _realm.All<ParametroCadenaRealm>().OrderBy(z => z.Orden);
                        // An empty table is a failure, not an empty list, so callers must check
                        // IsSuccess before treating Result as List<ParametroCadena>.
                        if(parametros.Count() == 0)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existes datos de Parametro Cadenas",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existe el datos de Parametro Cadenas"
                                }
                            };
                        }
                        else
                        {
                            // The query is enumerated while the Realm instance is still open; the
                            // copies are what let the list outlive it.
                            foreach (var par in parametros)
                            {
                                data.Add(new ParametroCadena()
                                {
                                    IdParametroCadena = par.IdParametroCadena,
                                    Descripcion = par.Descripcion,
                                    IdFichaTecnicaGeneral = par.IdFichaTecnicaGeneral,
                                    Orden = par.Orden,
                                    Tipo = par.Tipo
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
        /// Works like GetParametroCadenas but only for one IdFichaTecnicaGeneral. For example, with
        /// stored Orden values 3, 1 and 2 under that id, the list comes back in the order 1, 2, 3.
        /// </summary>
        public Response GetParametroCadenasFichaGral(int idFichaGral)
        {
            try
            {
                   using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                   {
                       List<ParametroCadena> data = new List<ParametroCadena>();
                       var parametros = _realm.All<ParametroCadenaRealm>().Where(i => i.IdFichaTecnicaGeneral == idFichaGral)
                                                                        .OrderBy(z => z.Orden);
                        // Having no parameters for the given id is reported as incomplete
                        // parameter records for that ficha técnica type, with the same text in
                        // Message and descMessage.
                        if(parametros.Count() == 0)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "Registros incompletos en Parametros para el tipo de ficha técnica Seleccionado",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "Registros incompletos en Parametros para el tipo de ficha técnica Seleccionado"
                                }
                            };
                        }
                        else
                        {
                            foreach (var par in parametros)
                            {
                                data.Add(new ParametroCadena()
                                {
                                    IdParametroCadena = par.IdParametroCadena,
                                    IdFichaTecnicaGeneral = par.IdFichaTecnicaGeneral,
                                    Descripcion = par.Descripcion,
                                    Orden = par.Orden,
                                    Tipo = par.Tipo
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
        /// Returns IsSuccess false with parametro as Result when a duplicate exists. When the write
        /// succeeds, it returns IsSuccess true with parametro, now carrying its assigned id.
        /// </summary>
        public Response InsertParametroCadena(ParametroCadenaRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                using(var _realm =  Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // A duplicate is any stored record with the same Descripcion, Orden and
                        // IdFichaTecnicaGeneral. Tipo and the id are not compared, so two records
                        // that differ only in Tipo count as the same record.
                        var existReg = _realm.All<ParametroCadenaRealm>().Where(f => f.Descripcion == parametro.Descripcion
                                                                        && f.Orden == parametro.Orden
                                                                        && f.IdFichaTecnicaGeneral == parametro.IdFichaTecnicaGeneral)
                                                                        .Count();                        
                        if (existReg > 0)
                            isValidInsert = false;
                    }
                    catch(Exception err)
                    {
                        // If the duplicate check itself throws, the error is only written to the
                        // console and the insert goes ahead as if no duplicate existed.
                        System.Console.WriteLine(err.Message);
                        isValidInsert = true;
                    }
                    
                    if(isValidInsert == true)
                    {
                        // An id of 0 asks for one to be assigned; a nonzero id is used exactly as
                        // given.
                        if(parametro.IdParametroCadena == 0)
                        {
                            if(_realm.All<ParametroCadenaRealm>().ToList().Count == 0)
                                parametro.IdParametroCadena = 1;
                            else
                            {
                                // Takes the largest stored IdParametroCadena. For example, with
                                // ids 1, 2 and 5 present, id is 5 and the new record gets 6; gaps
                                // left by deletions are not reused.
                                var id = _realm.All<ParametroCadenaRealm>().OrderBy(a => a.IdParametroCadena).LastOrDefault().IdParametroCadena;
                                
                                // A highest id of 0 still yields 1, so 0 is never assigned.
                                var newId = id == 0 ? 1 : id + 1;
                                // The caller's own object is modified here, so the id it carries
                                // back in Result is the one that gets stored.
                                parametro.IdParametroCadena = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // With update: false, Realm throws rather than overwrite an object
                            // with the same primary key, and the outer catch reports the message.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new ParametroCadenaRealm
                            {
                                IdParametroCadena = parametro.IdParametroCadena,
                                IdFichaTecnicaGeneral = parametro.IdFichaTecnicaGeneral,
                                Descripcion = parametro.Descripcion,
                                Orden = parametro.Orden,
                                Tipo = parametro.Tipo
                            }, update: false);
                        });
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro del Parametro Cadena Insertado",
                            Result = parametro
                        };
                    }
                    else
                    {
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
    }
}
