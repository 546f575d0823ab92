/*
 * Stores, reads, updates and deletes two kinds of Realm records, parameter strings and the
 * sub-parameter strings that point to them through IdParametroCadena. Every public method opens
 * its own Realm instance from Conexion.miConexion, catches any exception, and reports through a
 * Response with IsSuccess, Message and either Result or Error. Reads copy each Realm object into a
 * plain SubParametroCadena model before the instance is disposed. Batch inserts pass each item to
 * the single-item insert and count successes. Updates write inside Realm.Write, while deletes use
 * an explicit transaction that is rolled back when a step fails.
 */
using CylaNo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        #region
        /// <summary>
        /// Counts the items for which InsertParametroCadena reports IsSuccess and treats the batch
        /// as a success if at least one of them does. For example, three items where two fail still
        /// return IsSuccess true.
        /// </summary>
        public Response InsertParametroCadenas(List<ParametroCadenaRealm> parametros)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var num = 0;
                    foreach (var item in parametros)
                    {
                        // Each item is inserted on its own, so a failed item does not stop the
                        // ones after it, and an item stored earlier stays stored even if later
                        // ones fail.
                        if (InsertParametroCadena(item).IsSuccess) num++;
                    }
                    if (num > 0)
                    {
                        // Returned as soon as the count is above zero. Result is the whole input
                        // list, whichever items were actually stored.
                        return new Response()
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de Parametro Cadenas Insertados",
                            Result = parametros
                        };
                    }
                    else
                    {
                        // When nothing was inserted, including for an empty list, IsSuccess is
                        // false and Result stays unset. A null list throws in the loop and
                        // ends in the catch.
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "No se Registraron todos los datos."
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for a null list or a failure opening the Realm. Exceptions from a single
                // item's insert do not reach here unless that method lets them escape.
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Finds the stored record by primary key and copies Descripcion, Orden, Tipo and
        /// IdFichaTecnicaGeneral from parametros onto it inside one write transaction. Any id
        /// carried by parametros is ignored, so the stored key never changes.
        /// </summary>
        public Response UpdateParametroCadena(int id, ParametroCadenaRealm parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    // If no record has this id, upd is null and the first assignment inside Write
                    // throws, so the catch returns IsSuccess false with the exception text.
                    var upd = _realm.Find<ParametroCadenaRealm>(id);
                    _realm.Write(() => {
                        upd.Descripcion = parametros.Descripcion;
                        upd.Orden = parametros.Orden;
                        upd.Tipo = parametros.Tipo;
                        upd.IdFichaTecnicaGeneral = parametros.IdFichaTecnicaGeneral;
                        _realm.Add(upd, true);
                    });
                    // Result is the boolean true, not the updated record.
                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "Registro del Parametro Cadena Actualizado",
                        Result = true
                    };
                }
                
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Removes the record with this primary key inside an explicit transaction and commits. An
        /// id with no record is not treated as an error: it returns IsSuccess true and Result true
        /// without committing anything.
        /// </summary>
        public Response DeleteParametroCadena(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    using (var trans = realm.BeginWrite())
                    {
                        try
                        {
                            // Find looks the record up by primary key. The lookup runs inside the
                            // transaction, so the object found is the one removed.
                            var parametroCadena = realm.Find<ParametroCadenaRealm>(id);
                            if (parametroCadena != null)
                            {
                                realm.Remove(parametroCadena);
                                trans.Commit();
                                return new Response()
                                {
                                    IsSuccess = true,
                                    Message = "Registro del Parametro Cadena Eliminado",
                                    Result = true
                                };
                            }
                            else
                            {
                                // Nothing was changed, so the transaction is disposed by the using
                                // block without a commit.
                                return new Response()
                                {
                                    IsSuccess = true,
                                    Message = "Ningún Registro para Eliminar",
                                    Result = true
                                };
                            }

                        }
                        catch (Exception ex)
                        {
                            // Undoes the Remove when it or the Commit throws, so the record is
                            // either deleted and committed or left as it was.
                            trans.Rollback();
                            return new Response()
                            {
                                IsSuccess = false,
                                Message = ex.Message
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures that happen before the inner try, such as opening the Realm or
                // beginning the write.
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Removes every ParametroCadenaRealm in one transaction, and it succeeds even when there
        /// are none. Sub-parameter records are not touched, including those whose IdParametroCadena
        /// refers to removed records.
        /// </summary>
        public Response DeleteParametroCadenas()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    using (var trans = realm.BeginWrite())
                    {
                        try
                        {
                            // RemoveAll and Commit share one transaction, so a failure leaves the
                            // whole set in place after the rollback.
                            realm.RemoveAll<ParametroCadenaRealm>();
                            trans.Commit();
                            return new Response()
                            {
                                IsSuccess = true,
                                Message = "Registros de los Parametro Cadenas Eliminados",
                                Result = true
                            };
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            return new Response()
                            {
                                IsSuccess = false,
                                Message = ex.Message
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        #endregion

        #region
        /// <summary>
        /// Looks up one sub-parameter by IdSubParametroCadena with a filtered query and takes the
        /// first match. When nothing matches, it returns IsSuccess false with Error codMessage 10
        /// and no Result.
        /// </summary>
        public Response GetSubParametroCadena(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var subparametro = new SubParametroCadena();
                    var listaTemp = realm.All<SubParametroCadenaRealm>().Where(f => f.IdSubParametroCadena == id)
                    .FirstOrDefault();
                    if (listaTemp == null)
                    {
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "No existe datos del Sub Parametro Cadena",
                            Error = new Errores()
                            {
                                codMessage = 10,
                                descMessage = "No existe el dato del Sub Parametro Cadena"
                            }
                        };
                    }
                    // The Realm object is copied field by field into a plain model, so the Result
                    // can still be read after the using block disposes the Realm instance.
                    subparametro = new SubParametroCadena()
                    {
                        IdSubParametroCadena = listaTemp.IdSubParametroCadena,
                        Descripcion = listaTemp.Descripcion,
                        Orden = listaTemp.Orden,
                        IdParametroCadena =  listaTemp.IdParametroCadena,
                        Tipo = listaTemp.Tipo
                    };

                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = subparametro
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Returns only one sub-parameter for the given parent: the first match of a query with no
        /// ordering, unlike the _List variant, which sorts by Orden. When the parent has no
        /// children, it fails with codMessage 10.
        /// </summary>
        public Response GetSubParametroCadenasByParametro(int idParametroCadena)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var subparametro = new SubParametroCadena();
                    var listaTemp = realm.All<SubParametroCadenaRealm>().Where(f => f.IdParametroCadena == idParametroCadena)
                    .FirstOrDefault();
                    if (listaTemp == null)
                    {
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "Datos incompleto de los datos del Sub Parametro asociados al Parametro",
                            Error = new Errores()
                            {
                                codMessage = 10,
                                descMessage = "Datos incompleto de los datos del Sub Parametro asociados al Parametro"
                            }
                        };
                    }
                    // Same five-field copy as in GetSubParametroCadena, so the model outlives the
                    // Realm instance.
                    subparametro = new SubParametroCadena()
                    {
                        IdSubParametroCadena = listaTemp.IdSubParametroCadena,
                        Descripcion = listaTemp.Descripcion,
                        Orden = listaTemp.Orden,
                        IdParametroCadena = listaTemp.IdParametroCadena,
                        Tipo = listaTemp.Tipo
                    };

                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = subparametro
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Returns all children of one parent, sorted ascending by Orden. For example, stored Orden
        /// values 3, 1 and 2 come back as 1, 2, 3.
        /// </summary>
        public Response GetSubParametroCadenasByParametro_List(int idParametroCadena)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var lista = new List<SubParametroCadena>();
                    var listaTemp = realm.All<SubParametroCadenaRealm>().Where(f => f.IdParametroCadena == idParametroCadena).OrderBy(z => z.Orden);

                    // An empty set is reported as a failure with codMessage 10, not as a success
                    // with an empty list, so callers must check IsSuccess before treating Result
                    // as a list.
                    if (listaTemp.Count() == 0)
                    {
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "Datos incompleto de los datos del Sub Parametro asociados al Parametro",
                            Error = new Errores()
                            {
                                codMessage = 10,
                                descMessage = "Datos incompleto de los datos del Sub Parametro asociados al Parametro"
                            }
                        };
                    }

                    // Each record is copied into a new SubParametroCadena while the Realm is still
                    // open. The returned list keeps the Orden order of the query.
                    foreach (var add in listaTemp)
                    {
                        lista.Add(new SubParametroCadena()
                        {
                            IdSubParametroCadena = add.IdSubParametroCadena,
                            Descripcion = add.Descripcion,
                            Orden = add.Orden,
                            IdParametroCadena = add.IdParametroCadena,
                            Tipo = add.Tipo
                        });
                    }
                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = lista
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Returns every sub-parameter across all parents, sorted ascending by Orden only. Items
        /// with equal Orden from different parents sit next to each other in whatever order the
        /// query gives them.
        /// </summary>
        public Response GetSubParametroCadenas()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var lista = new List<SubParametroCadena>();
                    var listaTemp = realm.All<SubParametroCadenaRealm>().OrderBy(z => z.Orden);

                    // An empty table gives IsSuccess false with codMessage 10, the same as the
                    // per-parent list.
                    if (listaTemp.Count() == 0)
                    {
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "No existes datos de Sub Parametro Cadenas",
                            Error = new Errores()
                            {
                                codMessage = 10,
                                descMessage = "No existe el datos de Sub Parametro Cadenas"
                            }
                        };
                    }

                    foreach (var add in listaTemp)
                    {
                        lista.Add(new SubParametroCadena()
                        {
                            IdSubParametroCadena = add.IdSubParametroCadena,
                            Descripcion = add.Descripcion,
                            Orden = add.Orden,
                            IdParametroCadena = add.IdParametroCadena,
                            Tipo = add.Tipo
                        });
                    }
                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = lista
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Runs three steps: a duplicate check, id assignment when the id is 0, and a write of a
        /// copy. A duplicate is a stored record with the same Descripcion, Orden and
        /// IdParametroCadena. IdSubParametroCadena and Tipo are not compared.
        /// </summary>
        public Response InsertSubParametroCadena(SubParametroCadenaRealm parametro)
        { 
            try
            {
                bool noExisteParametro = true;

                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    #region Verificar Existencia

                    // If the duplicate query throws, the message goes to the console and the
                    // record is treated as new, so the insert still goes ahead.
                    try
                    {
                        int count = _realm.All<SubParametroCadenaRealm>().Count(f => f.Descripcion == parametro.Descripcion && f.Orden == parametro.Orden
                           && f.IdParametroCadena == parametro.IdParametroCadena);
                        // Any match, even one, blocks the insert.
                        if (count > 0) noExisteParametro = false;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        noExisteParametro = true;
                    }
                    #endregion

                    if (noExisteParametro)
                    {
                        #region Provocar Valor para Id

                        // An id of 0 means that an id must be assigned here. A nonzero id from the
                        // caller is kept as it is. The caller's object is changed, so the caller
                        // sees the assigned id afterwards.
                        if (parametro.IdSubParametroCadena == 0)
                        {
                            // With an empty table, the first id handed out is 1.
                            if (_realm.All<SubParametroCadenaRealm>().ToList().Count == 0)
                                parametro.IdSubParametroCadena = 1;

                            else
                            {
                                // The next id is the highest stored id plus one. For example,
                                // stored ids 1, 2 and 5 give 6, so gaps left by deletes are not
                                // reused.
                                var lastSubParametro = _realm.All<SubParametroCadenaRealm>().OrderBy(a => a.IdSubParametroCadena).LastOrDefault().IdSubParametroCadena;
                                // A highest id of 0 would give 0 + 1 anyway, so this case and the
                                // plain increment give the same number.
                                var newId = lastSubParametro == 0 ? 1 : lastSubParametro + 1;
                                parametro.IdSubParametroCadena = newId;
                            }
                        }

                        #endregion
                        _realm.Write(() =>
                        {
                            // With update set to false, an id that is already stored makes Add
                            // throw. That ends in the outer catch with IsSuccess false and the
                            // exception text.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new SubParametroCadenaRealm
                            {
                                IdSubParametroCadena = parametro.IdSubParametroCadena,
                                IdParametroCadena = parametro.IdParametroCadena,
                                Descripcion = parametro.Descripcion,
                                Tipo = parametro.Tipo,
                                Orden = parametro.Orden
                            }, false);
                        });
                        // Result is the caller's own object, now holding the id that was assigned.
                        return new Response()
                        {
                            IsSuccess = true,
                            Message = "Registro del Sub Parametro Cadena Insertado",
                            Result = parametro
                        };
                    }
                    else
                    {
                        // A rejected duplicate still returns the input as Result, so callers have
                        // to rely on IsSuccess, not on whether Result is set.
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "Registro existente, no es posible insertar.",
                            Result = parametro
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Passes each item, in list order, to InsertSubParametroCadena and reports success if at
        /// least one was stored. Duplicates and failed items count as failures but do not stop the
        /// rest. If every item fails, or the list is empty, it returns IsSuccess false with no
        /// Result.
        /// </summary>
        public Response InsertSubParametroCadenas(List<SubParametroCadenaRealm> parametros)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var num = 0;
                    foreach (var item in parametros)
                    {
                        // Items with id 0 get their id assigned inside the single insert, so the
                        // caller's list objects hold the assigned ids afterwards.
                        if (InsertSubParametroCadena(item).IsSuccess) num++;
                    }
                    if (num > 0)
                    {
                        // Result is the input list, including items that were rejected as
                        // duplicates.
                        return new Response()
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de Sub Parametros Cadenas Insertados",
                            Result = parametros
                        };
                    }
                    else
                    {
                        return new Response()
                        {
                            IsSuccess = false,
                            Message = "No se Registraron todos los datos."
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Finds the record by primary key and overwrites IdParametroCadena, Descripcion, Orden and
        /// Tipo in one write transaction. Because IdParametroCadena is overwritten too, this can
        /// move a sub-parameter to another parent. No duplicate check is made here.
        /// </summary>
        public Response UpdateSubParametroCadena(int id, SubParametroCadenaRealm parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    // A missing id leaves upd null, so the assignments throw and the catch returns
                    // IsSuccess false.
                    var upd = _realm.Find<SubParametroCadenaRealm>(id);
                    _realm.Write(() => {
                        upd.IdParametroCadena = parametros.IdParametroCadena;
                        upd.Descripcion = parametros.Descripcion;
                        upd.Orden = parametros.Orden;
                        upd.Tipo = parametros.Tipo;
                        _realm.Add(upd, true);
                    });
                    return new Response()
                    {
                        IsSuccess = true,
                        Message = "Registro del Sub Parametro Cadena Actualizado",
                        Result = true
                    };
                }

            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Same delete pattern as for parameter strings. An existing record is removed and
        /// committed, a missing id returns IsSuccess true with nothing changed, and any failure
        /// inside the transaction is rolled back.
        /// </summary>
        public Response DeleteSubParametroCadena(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    using (var trans = realm.BeginWrite())
                    {
                        try
                        {
                            var subParametroCadena = realm.Find<SubParametroCadenaRealm>(id);
                            if (subParametroCadena != null)
                            {
                                realm.Remove(subParametroCadena);
                                trans.Commit();
                                return new Response()
                                {
                                    IsSuccess = true,
                                    Message = "Registro del Sub Parametro Cadena Eliminado",
                                    Result = true
                                };
                            }
                            else
                            {
                                return new Response()
                                {
                                    IsSuccess = true,
                                    Message = "Ningún Registro para Eliminar",
                                    Result = true
                                };
                            }

                        }
                        catch (Exception ex)
                        {
                            // Rolls back the Remove when it or the Commit throws, so a failed call
                            // leaves the record in place.
                            trans.Rollback();
                            return new Response()
                            {
                                IsSuccess = false,
                                Message = ex.Message
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
        /// <summary>
        /// Removes every SubParametroCadenaRealm in one transaction, and it succeeds even when the
        /// table is already empty. After this, the next insert with id 0 starts again at 1.
        /// Parameter string records are not touched.
        /// </summary>
        public Response DeleteSubParametroCadenas()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    using (var trans = realm.BeginWrite())
                    {
                        try
                        {
                            realm.RemoveAll<SubParametroCadenaRealm>();
                            trans.Commit();
                            return new Response()
                            {
                                IsSuccess = true,
                                Message = "Registros de los Sub Parametros Cadenas Eliminados",
                                Result = true
                            };
                        }
                        catch (Exception ex)
                        {
                            // Rollback keeps the table as it was when RemoveAll or Commit fails.
                            trans.Rollback();
                            return new Response()
                            {
                                IsSuccess = false,
                                Message = ex.Message
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response()
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        #endregion

    }
}
