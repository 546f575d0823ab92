/*
 * Reads, adds, updates and deletes FichaTecnicaCadena records in the local Realm database. Each
 * method opens its own instance named by Conexion.miConexion and disposes it before returning.
 * Results come back in a Response: IsSuccess with Result on success, or the exception message on
 * failure, so callers test IsSuccess instead of catching. Reads hand back FichaTecnicaCadena
 * copies built by Copiar, since live Realm objects cannot be read after their instance is closed.
 * An empty result is reported as a failure with error code 10, not as an empty list.
 */
using CylaNo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        #region FichaTecnicaCadena
        /// <summary>
        /// First record of the work order detail, work order and span, as a FichaTecnicaCadena.
        /// </summary>
        public Response GetFichaTecnicaCadenaByParametros2(FichaTecnicaCadenaRealm parametro)
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // All three ids must match; if several records share them, the first in stored
                    // order is returned, since no ordering is applied.
                    var item = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoDetalle == parametro.IdOrdenTrabajoDetalle && f.IdOrdenTrabajo == parametro.IdOrdenTrabajo && f.IdVano == parametro.IdVano).FirstOrDefault();
                    if (item == null)
                    {
                        // Result is 0 here, not null, so callers must check IsSuccess before
                        // casting Result.
                        return new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                    }
                    return new Response
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = Copiar(item)
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as the database failing to open, returns IsSuccess false
                // with no Error set, unlike the no-match case above, which sets code 10.
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// criterio is the step that writes the record (1 the span, up to 7 a value); no field
        /// stores it. An IdFichaTecnicaCadena of 0 gets the highest stored id plus one.
        /// </summary>
        public Response InsertFichaTecnicaCadena(FichaTecnicaCadenaRealm parametro, int criterio)
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // An id of 0 asks for a new one: for example, with stored ids 1, 2 and 5 the
                    // new id is 6, and with an empty table it is 1; the new id is written into
                    // parametro itself.
                    if (parametro.IdFichaTecnicaCadena == 0)
                    {
                        // The count lists every record just to test for an empty table; the
                        // highest id is then found by sorting on IdFichaTecnicaCadena and taking
                        // the last.
                        int count = realm.All<FichaTecnicaCadenaRealm>().ToList().Count;
                        parametro.IdFichaTecnicaCadena = count == 0 ? 1 : realm.All<FichaTecnicaCadenaRealm>().OrderBy(a => a.IdFichaTecnicaCadena).LastOrDefault().IdFichaTecnicaCadena + 1;
                    }

                    // With update: false, Add throws when the id is already stored, and the catch
                    // below turns that into a failed Response instead of overwriting the record.
                    realm.Write(() =>
                    {
                        // A copy is stored, so the caller's object, returned as Result, stays readable
                        // once the instance is disposed.
                        realm.Add(new FichaTecnicaCadenaRealm
                        {
                            IdFichaTecnicaCadena = parametro.IdFichaTecnicaCadena,
                            IdOrdenTrabajoInterno = parametro.IdOrdenTrabajoInterno,
                            IdParametroCadena = parametro.IdParametroCadena,
                            IdSubParametroCadena = parametro.IdSubParametroCadena,
                            IdComponente = parametro.IdComponente,
                            IdFichaTecnicaGeneral = parametro.IdFichaTecnicaGeneral,
                            IdTipoCadena = parametro.IdTipoCadena,
                            IdTipoEstructura = parametro.IdTipoEstructura,
                            IdOrdenTrabajoDetalle = parametro.IdOrdenTrabajoDetalle,
                            IdOrdenTrabajo = parametro.IdOrdenTrabajo,
                            IdVano = parametro.IdVano,
                            ConDefecto = parametro.ConDefecto,
                            FechaRegistro = parametro.FechaRegistro,
                            HoraRegistro = parametro.HoraRegistro,
                            Numerico = parametro.Numerico,
                            Lista = parametro.Lista,
                            Archivo = parametro.Archivo,
                            Texto = parametro.Texto,
                            Observaciones = parametro.Observaciones
                        }, update: false);
                    });

                    // Result is parametro, now carrying the assigned id, not the stored copy.
                    return new Response { IsSuccess = true, Message = "Registro de la Ficha Tecnica Insertado", Result = parametro };
                }
            }
            catch (Exception ex)
            {
                // A duplicate id or any other write failure ends here; parametro keeps the id
                // assigned above even though nothing was stored.
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Copies every field of parametros onto the stored record; callers pass the stored values
        /// they keep.
        /// </summary>
        public Response UpdateFichaTecnicaCadena(int id, FichaTecnicaCadenaRealm parametros)
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // Find looks the record up by its primary key; every field below except that
                    // key is replaced.
                    var upd = realm.Find<FichaTecnicaCadenaRealm>(id);
                    realm.Write(() =>
                    {
                        upd.IdOrdenTrabajoInterno = parametros.IdOrdenTrabajoInterno;
                        upd.IdParametroCadena = parametros.IdParametroCadena;
                        upd.IdSubParametroCadena = parametros.IdSubParametroCadena;
                        upd.IdComponente = parametros.IdComponente;
                        upd.IdFichaTecnicaGeneral = parametros.IdFichaTecnicaGeneral;
                        upd.IdTipoCadena = parametros.IdTipoCadena;
                        upd.IdTipoEstructura = parametros.IdTipoEstructura;
                        upd.IdOrdenTrabajoDetalle = parametros.IdOrdenTrabajoDetalle;
                        upd.IdOrdenTrabajo = parametros.IdOrdenTrabajo;
                        upd.IdVano = parametros.IdVano;
                        upd.ConDefecto = parametros.ConDefecto;
                        upd.FechaRegistro = parametros.FechaRegistro;
                        upd.HoraRegistro = parametros.HoraRegistro;
                        upd.Numerico = parametros.Numerico;
                        upd.Lista = parametros.Lista;
                        upd.Archivo = parametros.Archivo;
                        upd.Texto = parametros.Texto;
                        upd.Observaciones = parametros.Observaciones;

                        // upd is already managed by this instance, so Add with update: true keeps
                        // it under the same key.
                        realm.Add(upd, update: true);
                    });

                    // Result is true, not the record; callers learn only that the write succeeded.
                    return new Response { IsSuccess = true, Message = "Registro de la Ficha Tecnica Actualizado", Result = true };
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Deletes every record of one work order, matched on IdOrdenTrabajo, not
        /// IdOrdenTrabajoInterno.
        /// </summary>
        public Response DeleteFichaTecnicaCadenaByOrdenTrabajo(int idOrdenTrabajo)
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // One transaction covers all removals: either every record of the order goes,
                    // or, on an exception, Rollback leaves them all in place.
                    using (var transaction = realm.BeginWrite())
                    {
                        try
                        {
                            // ToList copies the matches first, so removing them does not change
                            // the collection being looped over.
                            var items = realm.All<FichaTecnicaCadenaRealm>().Where(a => a.IdOrdenTrabajo == idOrdenTrabajo).ToList();
                            if (items.Count == 0)
                            {
                                // Returning inside the using block disposes the uncommitted
                                // transaction, which discards it; nothing has been removed yet.
                                return new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                            }
                            foreach (var item in items)
                                realm.Remove(item);
                            transaction.Commit();
                            return new Response { IsSuccess = true, Message = "Registros de la Ficha Tecnica Eliminados", Result = true };
                        }
                        catch (Exception ex)
                        {
                            // Rollback undoes the removals made so far, so a failure partway
                            // through deletes none of the order's records.
                            transaction.Rollback();
                            return new Response { IsSuccess = false, Message = ex.Message };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the instance or the transaction cannot be opened.
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Returns copies of all records of every work order as a List&lt;FichaTecnicaCadena&gt; in
        /// Result.
        /// </summary>
        public Response GetFichasTecnicasCadena()
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    List<FichaTecnicaCadena> retorno = new List<FichaTecnicaCadena>();
                    var todo = realm.All<FichaTecnicaCadenaRealm>();

                    // An empty table is a failure with code 10, so a caller never receives an
                    // empty list.
                    if (todo.Count() == 0)
                    {
                        return new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                    }
                    foreach (var item in todo)
                    {
                        // Each record is copied while the instance is still open.
                        retorno.Add(Copiar(item));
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
        /// Empties the whole table in one transaction, for all work orders; an empty table still
        /// reports success.
        /// </summary>
        public Response DeleteFichaTecnicaCadenas()
        {
            try
            {
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var transaction = realm.BeginWrite())
                    {
                        try
                        {
                            realm.RemoveAll<FichaTecnicaCadenaRealm>();
                            transaction.Commit();
                            return new Response { IsSuccess = true, Message = "Registros de la Ficha Tecnica Eliminados", Result = true };
                        }
                        catch (Exception ex)
                        {
                            // Rollback leaves the table as it was before RemoveAll.
                            transaction.Rollback();
                            return new Response { IsSuccess = false, Message = ex.Message };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Copia del registro almacenado, legible despues de cerrar la instancia de Realm.
        /// </summary>
        static FichaTecnicaCadena Copiar(FichaTecnicaCadenaRealm item)
        {
            // Every field of FichaTecnicaCadenaRealm must be listed here: a field left out arrives
            // with its default value in every read.
            return new FichaTecnicaCadena
            {
                IdFichaTecnicaCadena = item.IdFichaTecnicaCadena,
                IdOrdenTrabajoInterno = item.IdOrdenTrabajoInterno,
                IdParametroCadena = item.IdParametroCadena,
                IdSubParametroCadena = item.IdSubParametroCadena,
                IdComponente = item.IdComponente,
                IdFichaTecnicaGeneral = item.IdFichaTecnicaGeneral,
                IdTipoCadena = item.IdTipoCadena,
                IdTipoEstructura = item.IdTipoEstructura,
                IdOrdenTrabajoDetalle = item.IdOrdenTrabajoDetalle,
                IdOrdenTrabajo = item.IdOrdenTrabajo,
                IdVano = item.IdVano,
                ConDefecto = item.ConDefecto,
                FechaRegistro = item.FechaRegistro,
                HoraRegistro = item.HoraRegistro,
                Numerico = item.Numerico,
                Lista = item.Lista,
                Archivo = item.Archivo,
                Texto = item.Texto,
                Observaciones = item.Observaciones
            };
        }
        #endregion
    }
}
