/*
 * Reads and writes four kinds of record in a local Realm database: lines (update and delete only),
 * work orders and inspection types (full read, insert, update and delete), and spans (read only).
 * Every method opens its own Realm instance from Conexion.miConexion inside a using block and
 * reports the outcome in a Response rather than letting an exception escape, carrying IsSuccess, a
 * Spanish message and a Result; the readers return an Errores with codMessage 10 when nothing
 * matches. Readers copy stored objects into plain model types so the data outlives the instance.
 * Inserters check for a duplicate, fill zero ids with the next number and add a copy. Batch
 * inserters call the single inserter once per item and count its successes.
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
        /// Overwrites Nombre, Matricula, IdRegional and Sigla of the line whose primary key is id,
        /// leaving the key as stored. If no line has that key, Find yields null, the first
        /// assignment inside the write throws, and the catch returns a failure with the exception
        /// text. On success Result is the boolean true, not the updated record.
        /// </summary>
        public Response UpdateLinea(int id, LineaRealm parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    // Get existing object and read operations
                    var upd = _realm.Find<LineaRealm>(id);

                    // Modify the object inside of a write block
                    _realm.Write(() =>
                    {
                        upd.Nombre = parametros.Nombre;
                        upd.Matricula = parametros.Matricula;
                        upd.IdRegional = parametros.IdRegional;
                        upd.Sigla = parametros.Sigla;
                        // upd is already managed by this instance, so the assignments above are
                        // saved by the write itself; the Add with update true upserts by primary
                        // key and does not create a second record.
                        _realm.Add(upd, update: true);
                    });

                    return new Response { IsSuccess = true, Message = "Registro de la Linea Actualizado", Result = true };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Removes the line with primary key id inside an explicit transaction. The inner catch
        /// rolls back a failing Remove or Commit before reporting it. The outer catch covers
        /// failures while opening the instance or starting the transaction, where there is nothing
        /// to roll back.
        /// </summary>
        public Response DeleteLinea(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        var parametro = realm.Find<LineaRealm>(id);
                        // A missing id still counts as success with Result true, and only Message
                        // tells the two cases apart. The transaction is then disposed without
                        // Commit, so nothing is written.
                        if (parametro != null)
                        {
                            realm.Remove(parametro);
                            // Commit must come after Remove while the transaction is still open.
                            // Returning before it would leave the removal uncommitted, and it
                            // would be dropped when the transaction is disposed.
                            transaction.Commit();
                            return new Response { IsSuccess = true, Message = "Registro de la Linea Eliminado", Result = true };
                        }
                        else
                            return new Response { IsSuccess = true, Message = "Ningún Registro de la Linea para Eliminar", Result = true };
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Empties the whole LineaRealm table in one transaction, so either every line is removed
        /// or, on an exception, none are. An already empty table also returns success.
        /// </summary>
        public Response DeleteLineas()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        realm.RemoveAll<LineaRealm>();
                        transaction.Commit();
                        return new Response { IsSuccess = true, Message = "Registros de las Lineas Eliminados", Result = true };
                    }
                    catch (Exception ex)
                    {
                        // Rollback undoes any partial removal before the failure is reported.
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Searches by IdOrdenTrabajoInterno through a query. If several records share that value,
        /// the first one the query yields is used.
        /// </summary>
        public Response GetOrdenTrabajo(int id)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var retorno = new OrdenTrabajo();

                    var todo = _realm.All<OrdenTrabajoRealm>().Where(f => f.IdOrdenTrabajoInterno == id).FirstOrDefault();

                    // No match is a failure with codMessage 10 and no Result, so callers must
                    // check IsSuccess before casting Result.
                    if (todo == null)
                    {
                        return new Response { IsSuccess = false, Message = "No existe datos de la Orden de Trabajo", Error = new Errores { codMessage = 10, descMessage = "No existe el dato de la Orden de Trabajo" } };
                    }

                    // The fields are copied into a plain OrdenTrabajo because a Realm-managed
                    // object can no longer be read once the instance opened by the using block is
                    // disposed.
                    retorno = new OrdenTrabajo
                    {
                        IdOrdenTrabajoInterno = todo.IdOrdenTrabajoInterno,
                        IdOrdenTrabajoDetalle = todo.IdOrdenTrabajoDetalle,
                        IdOrdenTrabajo = todo.IdOrdenTrabajo,
                        IdTipoInspeccion = todo.IdTipoInspeccion,
                        IdLinea = todo.IdLinea,
                        IdPersonal = todo.IdPersonal,
                        FechaInicio = todo.FechaInicio,
                        FechaFin = todo.FechaFin,
                        NumOrdenTrabajo = todo.NumOrdenTrabajo
                    };

                    // Result holds a single OrdenTrabajo, not a list.
                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Returns every stored work order as a List of OrdenTrabajo, in the order the query
        /// enumerates them. An empty table is reported as a failure with codMessage 10 rather than
        /// as success with an empty list, so IsSuccess false can simply mean there is no data.
        /// </summary>
        public Response GetOrdenTrabajos()
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    List<OrdenTrabajo> retorno = new List<OrdenTrabajo>();
                    var todo = _realm.All<OrdenTrabajoRealm>();

                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existen datos de las Ordenes de Trabajo", Error = new Errores { codMessage = 10, descMessage = "No existen datos de las Ordenes de Trabajo" } };

                    }
                    // Each managed item is copied field by field so the list stays usable after
                    // the instance is disposed.
                    foreach (var item in todo)
                    {
                        retorno.Add(new OrdenTrabajo
                        {
                            IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno,
                            IdOrdenTrabajoDetalle = item.IdOrdenTrabajoDetalle,
                            IdOrdenTrabajo = item.IdOrdenTrabajo,
                            IdTipoInspeccion = item.IdTipoInspeccion,
                            IdLinea = item.IdLinea,
                            IdPersonal = item.IdPersonal,
                            FechaInicio = item.FechaInicio,
                            FechaFin = item.FechaFin,
                            NumOrdenTrabajo = item.NumOrdenTrabajo
                        });
                    }

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Adds one work order unless a record with the same IdOrdenTrabajo and
        /// IdOrdenTrabajoDetalle pair is already stored. Each of the three id fields left at 0 is
        /// filled with one more than the largest stored value of that field. The caller's object is
        /// changed in place and returned as Result. InsertOrdenTrabajos relies on IsSuccess to
        /// count the stored items.
        /// </summary>
        public Response InsertOrdenTrabajo(OrdenTrabajoRealm parametro)
        {
            try
            {
                bool estado = true;
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // The pair is compared before any zero id is filled. An incoming pair of 0
                        // and 0 therefore matches only stored records that hold 0 in both fields.
                        var exist = _realm.All<OrdenTrabajoRealm>().Where(f => f.IdOrdenTrabajo == parametro.IdOrdenTrabajo && f.IdOrdenTrabajoDetalle == parametro.IdOrdenTrabajoDetalle).Count();
                        if (exist > 0)
                            estado = false;
                    }
                    catch (Exception ex)
                    {
                        // If the duplicate query throws, the error is only written to the console
                        // and estado stays true, so the insert goes ahead.
                        Console.WriteLine(ex.Message);
                        estado = true;
                    }
                    if (estado)
                    {
                        // Each id is assigned independently and only when it is 0; a nonzero id is
                        // kept as given. For example, with stored maxima of 7, 3 and 12 and all
                        // three inputs at 0, the result is IdOrdenTrabajoInterno 8,
                        // IdOrdenTrabajoDetalle 4 and IdOrdenTrabajo 13.
                        if (parametro.IdOrdenTrabajoInterno == 0)
                        {
                            // An empty table starts the numbering at 1.
                            if (_realm.All<OrdenTrabajoRealm>().ToList().Count == 0)
                                parametro.IdOrdenTrabajoInterno = 1;
                            else
                            {
                                // Sorting ascending and taking the last element gives the largest
                                // stored value. The table is known to be non-empty here, so
                                // LastOrDefault returns an object.
                                var mayor = _realm.All<OrdenTrabajoRealm>().OrderBy(a => a.IdOrdenTrabajoInterno).LastOrDefault().IdOrdenTrabajoInterno;
                                // For example, a largest stored value of 5 gives 6, and a largest
                                // value of 0 gives 1.
                                int id = mayor == 0 ? 1 : mayor + 1;

                                parametro.IdOrdenTrabajoInterno = id;
                            }
                        }
                        // Uses the same numbering rule for the detail id, based on its own
                        // maximum, so the result does not depend on the number just given to
                        // IdOrdenTrabajoInterno.
                        if (parametro.IdOrdenTrabajoDetalle == 0)
                        {
                            if (_realm.All<OrdenTrabajoRealm>().ToList().Count == 0)
                                parametro.IdOrdenTrabajoDetalle = 1;
                            else
                            {
                                var mayor = _realm.All<OrdenTrabajoRealm>().OrderBy(a => a.IdOrdenTrabajoDetalle).LastOrDefault().IdOrdenTrabajoDetalle;
                                int id = mayor == 0 ? 1 : mayor + 1;

                                parametro.IdOrdenTrabajoDetalle = id;
                            }
                        }
                        // Uses the same rule again for IdOrdenTrabajo, based on that field's own
                        // largest stored value.
                        if (parametro.IdOrdenTrabajo == 0)
                        {
                            if (_realm.All<OrdenTrabajoRealm>().ToList().Count == 0)
                                parametro.IdOrdenTrabajo = 1;
                            else
                            {
                                var mayor = _realm.All<OrdenTrabajoRealm>().OrderBy(a => a.IdOrdenTrabajo).LastOrDefault().IdOrdenTrabajo;
                                int id = mayor == 0 ? 1 : mayor + 1;

                                parametro.IdOrdenTrabajo = id;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // With update: false, Realm refuses an object whose primary key is
                            // already stored. The exception reaches the outer catch and comes back
                            // as a failure.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new OrdenTrabajoRealm
                            {
                                IdOrdenTrabajoInterno = parametro.IdOrdenTrabajoInterno,
                                IdOrdenTrabajoDetalle = parametro.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = parametro.IdOrdenTrabajo,
                                IdTipoInspeccion = parametro.IdTipoInspeccion,
                                IdLinea = parametro.IdLinea,
                                IdPersonal = parametro.IdPersonal,
                                FechaInicio = parametro.FechaInicio,
                                FechaFin = parametro.FechaFin,
                                NumOrdenTrabajo = parametro.NumOrdenTrabajo
                            }, update: false);
                        });

                        // Result is the caller's own object, which now holds any ids assigned
                        // above.
                        return new Response { IsSuccess = true, Message = "La Orden de trabajo fue registrado con éxito.", Result = parametro };
                    }
                    else
                    {
                        // A duplicate is a failure, but Result still carries the unchanged input.
                        return new Response { IsSuccess = false, Message = "Registro existente, no es posible insertar.", Result = parametro };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Inserts each item through InsertOrdenTrabajo, so every item gets its own duplicate
        /// check, id numbering and write. An item that fails is skipped and the rest continue.
        /// Earlier items are already stored when later ones are numbered, so several zero-id items
        /// in one list receive consecutive ids. Success means at least one item was stored; Result
        /// is then the input list, whose items now carry their assigned ids.
        /// </summary>
        public Response InsertOrdenTrabajos(List<OrdenTrabajoRealm> parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    int cont = 0;
                    foreach (var item in parametros)
                    {
                        // Failures of single items are not collected; only the count of successes
                        // is kept.
                        var response = InsertOrdenTrabajo(item);
                        if (response.IsSuccess)
                        {
                            cont++;
                        }
                    }

                    if (cont > 0)
                    {
                        return new Response { IsSuccess = true, Message = "Todos los Registros de la Orden de Trabajo fueron almacenados.", Result = parametros };
                    }
                    else
                    {
                        // Nothing was inserted, so the batch is reported as a failure.
                        return new Response { IsSuccess = false, Message = "No se Registraron todos los datos de la Orden de Trabajo, revise el proceso por favor." };
                    }

                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }

        }
        /// <summary>
        /// Overwrites the inspection type, line, staff, dates and number of the work order whose
        /// primary key is id, leaving the three id fields as stored. If the id is missing, the
        /// method ends in the catch and returns a failure with the exception text.
        /// </summary>
        public Response UpdateOrdenTrabajo(int id, OrdenTrabajoRealm parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    // Get existing object and read operations
                    var upd = _realm.Find<OrdenTrabajoRealm>(id);

                    // Modify the object inside of a write block
                    _realm.Write(() =>
                    {
                        upd.IdTipoInspeccion = parametros.IdTipoInspeccion;
                        upd.IdLinea = parametros.IdLinea;
                        upd.IdPersonal = parametros.IdPersonal;
                        upd.FechaInicio = parametros.FechaInicio;
                        upd.FechaFin = parametros.FechaFin;
                        upd.NumOrdenTrabajo = parametros.NumOrdenTrabajo;
                        _realm.Add(upd, update: true);
                    });

                    return new Response { IsSuccess = true, Message = "Registro de la Orden de Trabajo Actualizado", Result = true };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Follows the same transaction pattern as DeleteLinea, for one work order found by primary
        /// key. A missing id also returns success with Result true.
        /// </summary>
        public Response DeleteOrdenTrabajo(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        var parametro = realm.Find<OrdenTrabajoRealm>(id);
                        if (parametro != null)
                        {
                            realm.Remove(parametro);
                            transaction.Commit();
                            return new Response { IsSuccess = true, Message = "Registro de la Orden de Trabajo Eliminado", Result = true };
                        }
                        else
                            return new Response { IsSuccess = true, Message = "Ningún Registro de la Orden de Trabajo para Eliminar", Result = true };
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Removes all work orders in one transaction, which is rolled back as a whole on failure.
        /// </summary>
        public Response DeleteOrdenTrabajos()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        realm.RemoveAll<OrdenTrabajoRealm>();
                        transaction.Commit();
                        return new Response { IsSuccess = true, Message = "Registros de las Ordenes de trabajo Eliminados", Result = true };
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Finds an inspection type by IdTipoInspeccion through a query and returns a detached
        /// TipoInspeccion with its id and Nombre. No match is a failure with codMessage 10.
        /// </summary>
        public Response GetTipoInspeccion(int id)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var retorno = new TipoInspeccion();

                    var todo = _realm.All<TipoInspeccionRealm>().Where(f => f.IdTipoInspeccion == id).FirstOrDefault();

                    if (todo == null)
                    {
                        return new Response { IsSuccess = false, Message = "No existe datos de los tipos de inspeccion", Error = new Errores { codMessage = 10, descMessage = "No existe el dato de los tipos de inspeccion" } };

                    }

                    retorno = new TipoInspeccion
                    {
                        IdTipoInspeccion = todo.IdTipoInspeccion,
                        Nombre = todo.Nombre
                    };

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Lists all inspection types as detached TipoInspeccion copies. An empty table is a
        /// failure with codMessage 10, not an empty list.
        /// </summary>
        public Response GetTipoInspecciones()
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    List<TipoInspeccion> retorno = new List<TipoInspeccion>();
                    var todo = _realm.All<TipoInspeccionRealm>();

                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existen datos de los Tipos de Inspeccion", Error = new Errores { codMessage = 10, descMessage = "No existen datos de los Tipos de Inspeccion" } };

                    }
                    foreach (var item in todo)
                    {
                        retorno.Add(new TipoInspeccion
                        {
                            IdTipoInspeccion = item.IdTipoInspeccion,
                            Nombre = item.Nombre
                        });
                    }

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Adds an inspection type unless one with the same Nombre is already stored, compared by
        /// exact string equality. A zero IdTipoInspeccion is replaced by the largest stored id plus
        /// one, so 4 becomes 5, or by 1 when the table is empty. A nonzero id is kept.
        /// </summary>
        public Response InsertTipoInspeccion(TipoInspeccionRealm parametro)
        {
            try
            {
                bool estado = true;
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Only Nombre is checked. A new name with an id already in use passes this
                        // check and then fails at the Add with update false, returning a failure
                        // through the outer catch.
                        var exist = _realm.All<TipoInspeccionRealm>().Where(f => f.Nombre == parametro.Nombre).Count();
                        if (exist > 0)
                            estado = false;
                    }
                    catch (Exception ex)
                    {
                        // A failing check is logged and treated as finding no duplicate.
                        Console.WriteLine(ex.Message);
                        estado = true;
                    }
                    if (estado)
                    {
                        if (parametro.IdTipoInspeccion == 0)
                        {
                            if (_realm.All<TipoInspeccionRealm>().ToList().Count == 0)
                                parametro.IdTipoInspeccion = 1;
                            else
                            {
                                var mayor = _realm.All<TipoInspeccionRealm>().OrderBy(a => a.IdTipoInspeccion).LastOrDefault().IdTipoInspeccion;
                                int id = mayor == 0 ? 1 : mayor + 1;

                                parametro.IdTipoInspeccion = id;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new TipoInspeccionRealm { IdTipoInspeccion = parametro.IdTipoInspeccion, Nombre = parametro.Nombre }, update: false);
                        });

                        return new Response { IsSuccess = true, Message = "Registro del Tipo de Inspeccion Insertado", Result = parametro };
                    }
                    else
                    {
                        return new Response { IsSuccess = false, Message = "Registro existente, no es posible insertar.", Result = parametro };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Runs InsertTipoInspeccion once per item and succeeds if at least one item was stored.
        /// When two items in one list share a Nombre, only the first is stored, because it is
        /// already visible to the second item's duplicate check.
        /// </summary>
        public Response InsertTipoInspecciones(List<TipoInspeccionRealm> parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    int cont = 0;
                    foreach (var item in parametros)
                    {
                        var response = InsertTipoInspeccion(item);
                        if (response.IsSuccess)
                        {
                            cont++;
                        }
                    }

                    if (cont > 0)
                    {
                        return new Response { IsSuccess = true, Message = "Todos los Registros del Tipo de Inspeccion Insertados", Result = parametros };
                    }
                    else
                    {
                        return new Response { IsSuccess = false, Message = "No se Registraron todos los datos." };
                    }

                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Replaces only Nombre of the type with primary key id. Unlike the insert, no
        /// duplicate-name check is made here.
        /// </summary>
        public Response UpdateTipoInspeccion(int id, TipoInspeccionRealm parametros)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    // Get existing object and read operations
                    var upd = _realm.Find<TipoInspeccionRealm>(id);

                    // Modify the object inside of a write block
                    _realm.Write(() =>
                    {
                        upd.Nombre = parametros.Nombre;
                        _realm.Add(upd, update: true);
                    });

                    return new Response { IsSuccess = true, Message = "Registro del Tipo de Inspeccion Actualizado", Result = true };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Removes one inspection type by primary key with the same commit-or-rollback pattern. A
        /// missing id reports success.
        /// </summary>
        public Response DeleteTipoInspeccion(int id)
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        var parametro = realm.Find<TipoInspeccionRealm>(id);
                        if (parametro != null)
                        {
                            realm.Remove(parametro);
                            transaction.Commit();
                            return new Response { IsSuccess = true, Message = "Registro del Tipo de Inspeccion Eliminado", Result = true };
                        }
                        else
                            return new Response { IsSuccess = true, Message = "Ningún Registro para Eliminar", Result = true };
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Clears every inspection type.
        /// </summary>
        public Response DeleteTipoInspecciones()
        {
            try
            {
                using (var realm = Realms.Realm.GetInstance(Conexion.miConexion))
                using (var transaction = realm.BeginWrite())
                {
                    try
                    {
                        realm.RemoveAll<TipoInspeccionRealm>();
                        transaction.Commit();
                        return new Response { IsSuccess = true, Message = "Registros de los Tipos de Inspeccion Eliminados", Result = true };
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        return new Response { IsSuccess = false, Message = ex.Message };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Looks up a span by IdVano through a query and copies all fourteen fields into a detached
        /// Vano. These include both the CoordenadasS and CoordenadasW pair and Latitude, Longitude
        /// and Altitude.
        /// </summary>
        public Response GetVano(int id)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    var retorno = new Vano();

                    var todo = _realm.All<VanoRealm>().Where(f => f.IdVano == id).FirstOrDefault();

                    if (todo == null)
                    {
                        return new Response { IsSuccess = false, Message = "No existe datos del Vano", Error = new Errores { codMessage = 10, descMessage = "No existe el dato del Vano" } };
                    }

                    retorno = new Vano
                    {
                        IdVano = todo.IdVano,
                        Matricula = todo.Matricula,
                        IdLinea = todo.IdLinea,
                        Orden = todo.Orden,
                        Longitud = todo.Longitud,
                        CoordenadasS = todo.CoordenadasS,
                        CoordenadasW = todo.CoordenadasW,
                        TipoTerna = todo.TipoTerna,
                        TipoEstructura = todo.TipoEstructura,
                        NroCadenas = todo.NroCadenas,
                        Latitude = todo.Latitude,
                        Longitude = todo.Longitude,
                        Altitude = todo.Altitude,
                        ModeloEstructura = todo.ModeloEstructura
                    };

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Returns all spans as detached Vano objects. The fields copied here must match GetVano
        /// and GetVanosLinea, or the three readers will return different data for the same span.
        /// </summary>
        public Response GetVanos()
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    List<Vano> retorno = new List<Vano>();
                    var todo = _realm.All<VanoRealm>();

                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existen datos de Vanos", Error = new Errores { codMessage = 10, descMessage = "No existen datos de Vanos" } };

                    }
                    foreach (var item in todo)
                    {
                        retorno.Add(new Vano
                        {
                            IdVano = item.IdVano,
                            Matricula = item.Matricula,
                            IdLinea = item.IdLinea,
                            Orden = item.Orden,
                            Longitud = item.Longitud,
                            CoordenadasS = item.CoordenadasS,
                            CoordenadasW = item.CoordenadasW,
                            TipoTerna = item.TipoTerna,
                            TipoEstructura = item.TipoEstructura,
                            NroCadenas = item.NroCadenas,
                            Latitude = item.Latitude,
                            Longitude = item.Longitude,
                            Altitude = item.Altitude,
                            ModeloEstructura = item.ModeloEstructura
                        });
                    }

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
        /// <summary>
        /// Returns the spans of one line, filtered by IdLinea in the query; no match is a failure
        /// with codMessage 10. The list follows query order and is not sorted by Orden, so callers
        /// that need span order must sort it.
        /// </summary>
        public Response GetVanosLinea(int idLinea)
        {
            try
            {
                using (var _realm = Realms.Realm.GetInstance(Conexion.miConexion))
                {
                    List<Vano> retorno = new List<Vano>();

                    var todo = _realm.All<VanoRealm>().Where(a => a.IdLinea == idLinea);

                    // Count runs the filtered query once here, and the enumeration below runs it
                    // again, both within the same open instance.
                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existen datos de Vanos en la Linea Seleccionada", Error = new Errores { codMessage = 10, descMessage = "No existen datos de Vanos en la Linea Seleccionada" } };

                    }
                    foreach (var item in todo)
                    {
                        retorno.Add(new Vano
                        {
                            IdVano = item.IdVano,
                            Matricula = item.Matricula,
                            IdLinea = item.IdLinea,
                            Orden = item.Orden,
                            Longitud = item.Longitud,
                            CoordenadasS = item.CoordenadasS,
                            CoordenadasW = item.CoordenadasW,
                            TipoTerna = item.TipoTerna,
                            TipoEstructura = item.TipoEstructura,
                            NroCadenas = item.NroCadenas,
                            Latitude = item.Latitude,
                            Longitude = item.Longitude,
                            Altitude = item.Altitude,
                            ModeloEstructura = item.ModeloEstructura
                        });
                    }

                    return new Response { IsSuccess = true, Message = "OK", Result = retorno };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
    }
}
