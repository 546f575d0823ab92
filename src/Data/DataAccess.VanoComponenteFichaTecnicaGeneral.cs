/*
 * Stores and reads three kinds of record in a local Realm database: spans (Vano) grouped by line,
 * components, and general technical sheets that point to a component by IdComponente. Each method
 * that touches storage opens its own Realm instance from Conexion.miConexion and disposes it
 * before returning. Reads copy Realm objects into plain model objects (Vano, Componente,
 * FichaTecnicaGeneral) so results stay usable after disposal. Inserts share one pattern: a
 * duplicate check on chosen fields, then an id of max plus one when the caller passed 0, then a
 * single write. Every public method catches exceptions and returns a Response with IsSuccess false
 * instead of throwing.
 */
using CylaNo.Models;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        #region VANOS

        /// <summary>
        /// Returns the spans of the given lines, optionally narrowed to those whose Matricula
        /// contains the given text. The reading is done by GetVanosLineaList. This method only
        /// filters and copies, so its failure cases are mostly that method's own, passed through
        /// unchanged.
        /// </summary>
        public Response GetVanosByMatriculaAndLinea(string matricula, List<int> idLineas)
        {
            Response response = new Response();
            try
            {
                // A failed Response from here means none of the requested lines had spans, or the
                // read threw; either way it is returned as is further down.
                Response responseVanos = GetVanosLineaList(idLineas);

                if (responseVanos.IsSuccess)
                {
                    // A null or empty matricula skips filtering entirely, so the caller gets the
                    // very Response object produced by GetVanosLineaList.
                    if(string.IsNullOrEmpty(matricula))
                    {
                        response = responseVanos;
                    } else
                    {
                        List<Vano> vanos = new List<Vano>();
                        // The cast relies on GetVanosLineaList putting a List<Vano> in Result
                        // whenever IsSuccess is true.
                        vanos = (List<Vano>)responseVanos.Result;

                        // This is an ordinal, case-sensitive substring test over plain objects.
                        // For example, "12" matches "T-120" and "A12" but not "t-1-2". A span
                        // whose Matricula is null makes the lambda throw when the query runs, and
                        // the outer catch then reports the exception message.
                        var items = vanos.ToList().Where(b => b.Matricula.Contains(matricula));

                        if (items != null)
                        {
                            List<Vano> lstVanos = new List<Vano>();

                            // Enumerating the query here is what runs the filter, so any exception
                            // from the lambda is raised inside this try block.
                            foreach (Vano item in items.ToList())
                            {
                                // Each match is copied into a new Vano. The caller therefore gets
                                // objects separate from the list built by GetVanosLineaList.
                                lstVanos.Add(new Vano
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

                            // The response is a success even when no span matched, and Result is
                            // then an empty list. Callers have to check the count rather than
                            // IsSuccess.
                            response = new Response
                            {
                                IsSuccess = true,
                                Message = "OK",
                                Result = lstVanos
                            };
                        }
                        else
                        {
                            response = new Response
                            {
                                IsSuccess = false,
                                Message = "No existen datos de Vanos y Matricula en la Linea Seleccionada",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existen datos de Vanos y Matricula en la Linea Seleccionada"
                                }
                            };
                        }
                    }                    
                }
                else
                {
                    // A failed read keeps its own Message and Error. This includes codMessage 10
                    // when the lines hold no spans.
                    response = responseVanos;
                }
            }
            catch (Exception ex)
            {
                // No Error object is set on exceptions; only Message carries the cause.
                response = new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Collects the spans of every line id in idLineas into one list of plain Vano objects.
        /// Duplicates are dropped, and missing coordinates are filled from the older coordinate
        /// fields. An empty result is reported as a failure with codMessage 10, not as an empty
        /// success.
        /// </summary>
        public Response GetVanosLineaList(List<int> idLineas)
        {
            try
            {
                // The instance is disposed at the end of the block. Nothing Realm-managed leaves
                // this method, only the copies built below.
                using(var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Vano> items = new List<Vano>();

                    // A null idLineas throws here and ends in the catch. An empty list skips the
                    // loop and falls through to the no-data failure.
                    foreach (int myLinea in idLineas)
                    {
                        // One query runs per line id. If the same id appears twice in idLineas,
                        // its rows are read twice and removed again by the duplicate check below.
                        var itemsRealm = _realm.All<VanoRealm>().Where(a => a.IdLinea == myLinea);

                        foreach (var item in itemsRealm)
                        {
                            // Two rows count as the same span when IdLinea, IdVano, Matricula and
                            // NroCadenas all match, whatever their other fields hold. The scan
                            // runs over everything collected so far, so the cost grows with the
                            // square of the row count.
                            var existFromItems = items.Where(b => b.IdLinea == item.IdLinea
                                                                    && b.IdVano == item.IdVano
                                                                    && b.Matricula == item.Matricula
                                                                    && b.NroCadenas == item.NroCadenas);

                            // Only the first row seen for a given key is kept, in query order;
                            // later rows with that key are skipped.
                            if (existFromItems.Count() == 0)
                            {
                                // An empty or null Latitude or Longitude is replaced by
                                // CoordenadasS or CoordenadasW. For example, Latitude "" with
                                // CoordenadasS "S1" yields Latitude "S1", while a Latitude of "L1"
                                // is kept unchanged.
                                items.Add(new Vano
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
                                    Latitude = (string.IsNullOrEmpty(item.Latitude)) ? item.CoordenadasS : item.Latitude,
                                    Longitude = (string.IsNullOrEmpty(item.Longitude)) ? item.CoordenadasW : item.Longitude,
                                    Altitude = item.Altitude,
                                    ModeloEstructura = item.ModeloEstructura
                                });
                            }
                        }
                    }

                    // This is reached both when idLineas is empty and when none of its lines has a
                    // stored span.
                    if (items.Count() == 0)
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No existen datos de Vanos en la Linea Seleccionada",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existen datos de Vanos en la Linea Seleccionada"
                            }
                        };
                    }

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = items
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Inserts one span unless a span with the same Matricula, IdLinea, Latitude and Longitude
        /// already exists. When the caller passes IdVano 0, it assigns the next free id first. The
        /// caller's object is modified in that case, and it is returned as Result on both success
        /// and rejection.
        /// </summary>
        public Response InsertVano(VanoRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                // The duplicate check, id assignment and write all use this one instance. The
                // first two run before the write transaction opens.
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // All four fields must be equal for a row to count as a duplicate. Two
                        // spans with the same Matricula on the same line but different coordinates
                        // are both accepted.
                        int existReg = _realm.All<VanoRealm>().Where(
                            f => f.Matricula == parametro.Matricula
                            && f.IdLinea == parametro.IdLinea
                            && f.Latitude == parametro.Latitude
                            && f.Longitude == parametro.Longitude).Count();

                        if (existReg > 0) isValidInsert = false;
                    }
                    catch (Exception ex)
                    {
                        // If the duplicate query throws, the error is only written to the console
                        // and the insert goes ahead as if no duplicate existed.
                        System.Console.WriteLine(ex.Message);
                        isValidInsert = true;
                    }

                    if (isValidInsert)
                    {
                        // Any non-zero IdVano is taken as given and is not checked here. A clash
                        // with an existing id surfaces as the exception from Add.
                        if (parametro.IdVano == 0)
                        {
                            // An empty table gets id 1 directly, so the max lookup below always
                            // has at least one row to read.
                            int count = _realm.All<VanoRealm>().ToList().Count;

                            if (count == 0)
                                parametro.IdVano = 1;
                            else
                            {
                                // Ordering ascending and taking the last row gives the highest
                                // stored id. With ids 1, 2 and 5 stored, lastCode is 5 and the new
                                // span gets 6, so gaps are never reused.
                                int lastCode = (_realm.All<VanoRealm>().OrderBy(a => a.IdVano).LastOrDefault().IdVano);

                                // A highest id of 0 still yields 1, so a generated id is never 0.
                                int code = (lastCode == 0 ? 1 : lastCode + 1);
                                parametro.IdVano = code;
                            }
                        }

                        _realm.Write(() =>
                        {
                            // With update: false, Add throws when a row with the same IdVano
                            // already exists. That can only happen with a caller-supplied id, and
                            // the outer catch turns it into a failed response carrying the
                            // exception message.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new VanoRealm
                            {
                                IdVano = parametro.IdVano,
                                Matricula = parametro.Matricula,
                                IdLinea = parametro.IdLinea,
                                Longitud = parametro.Longitud,
                                Orden = parametro.Orden,
                                CoordenadasS = parametro.CoordenadasS,
                                CoordenadasW = parametro.CoordenadasW,
                                TipoTerna = parametro.TipoTerna,
                                TipoEstructura = parametro.TipoEstructura,
                                ModeloEstructura = parametro.ModeloEstructura,
                                NroCadenas = parametro.NroCadenas,
                                Latitude = parametro.Latitude,
                                Longitude = parametro.Longitude,
                                Altitude = parametro.Altitude
                            }, update: false);
                        });

                        // Result is the caller's object, now carrying the id that was actually
                        // stored.
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro del Vano Insertado",
                            Result = parametro
                        };
                    }
                    else
                    {
                        // A rejected duplicate carries no Error object, only this message and the
                        // unchanged input.
                        return new Response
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
                // This also catches the exception Add throws for an id that already exists.
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }

        }

        /// <summary>
        /// Inserts each span through InsertVano, counting how many were accepted, and summarises
        /// the outcome in one Response.
        /// </summary>
        public Response InsertVanos(List<VanoRealm> parametros)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    int contInsert = 0;
                    foreach(VanoRealm item in parametros)
                    {
                        // Each item opens its own instance and commits its own write. Later items
                        // therefore see the ids given to earlier ones, and a failed item does not
                        // undo those already stored. With three items where the second is a
                        // duplicate, two rows are stored and the response is a success.
                        var resp = InsertVano(item);
                        if (resp.IsSuccess)
                        {
                            contInsert++;
                        }
                    }

                    // IsSuccess is true only when something was inserted. Result is the whole
                    // input list, including rejected items.
                    if (contInsert > 0)
                    {
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros del Vano Insertados",
                            Result = parametros
                        };
                    }
                    else
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No se Registraron todos los datos."
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Overwrites every stored field of the span with primary key id, except IdVano itself,
        /// with the values in parametros. The id argument decides which row changes;
        /// parametros.IdVano is not read.
        /// </summary>
        public Response UpdateVano(int id, VanoRealm parametros)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // Find looks up by primary key and gives null when no row has that id. The
                    // assignments below then throw, and the catch returns a failed response
                    // carrying the exception message.
                    var upd = _realm.Find<VanoRealm>(id);
                    // Properties of a managed object can only be changed inside a write
                    // transaction, so all assignments happen within this Write.
                    _realm.Write(() =>
                    {
                        upd.Matricula = parametros.Matricula;
                        upd.IdLinea = parametros.IdLinea;
                        upd.Longitud = parametros.Longitud;
                        upd.Orden = parametros.Orden;
                        upd.CoordenadasS = parametros.CoordenadasS;
                        upd.CoordenadasW = parametros.CoordenadasW;
                        upd.TipoTerna = parametros.TipoTerna;
                        upd.TipoEstructura = parametros.TipoEstructura;
                        upd.NroCadenas = parametros.NroCadenas;
                        upd.Latitude = parametros.Latitude;
                        upd.Longitude = parametros.Longitude;
                        upd.Altitude = parametros.Altitude;
                        upd.ModeloEstructura = parametros.ModeloEstructura;

                        _realm.Add(upd, update: true);
                    });

                    // Result is the constant true; the updated object itself is not returned.
                    return new Response
                    {
                        IsSuccess = true,
                        Message = "Registro del Vano Actualizado",
                        Result = true
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Deletes the span with primary key id inside an explicit transaction. A missing id is
        /// reported as success, so callers cannot tell a deletion from a no-op by IsSuccess alone.
        /// </summary>
        public Response DeleteVano(int id)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // The transaction is disposed at the end of this block. On the not-found path
                    // it is never committed, so nothing is written.
                    using (var transaction = _realm.BeginWrite())
                    {
                        try
                        {
                            var itemToRemove = _realm.Find<VanoRealm>(id);

                            if (itemToRemove != null)
                            {
                                _realm.Remove(itemToRemove);
                                // Commit has to run before returning; otherwise disposing the
                                // transaction would discard the removal.
                                transaction.Commit();
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Registro del Vano Eliminado",
                                    Result = true
                                };
                            }
                            else
                            {
                                // The not-found case returns IsSuccess true and Result true, like
                                // a real deletion, and only the Message tells them apart.
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Ningún Registro del Vano para Eliminar",
                                    Result = true
                                };
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rolls back a failed Find, Remove or Commit, so a partial deletion is
                            // never kept.
                            transaction.Rollback();
                            return new Response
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
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Deletes every span of one line by calling DeleteVano once per span. An empty line is
        /// reported as a failure with codMessage 10, unlike DeleteVano's not-found case.
        /// </summary>
        public Response DeleteVanoByLinea(int idLinea)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // ToList fixes the set of matching spans before any of them is removed, so
                        // the loop does not walk a collection that changes while it is read.
                        var items = _realm.All<VanoRealm>().Where(a => a.IdLinea == idLinea).ToList();

                        if (items.Count() == 0)
                        {
                            return new Response
                            {
                                IsSuccess = false,
                                Message = "No existen Vanos en la el registro de Linea seleccionada",
                                Error = new Errores
                                {
                                    codMessage = 10,
                                    descMessage = "No existen Vanos en el registro de Linea seleccionada"
                                }
                            };
                        }
                        else
                        {
                            foreach (VanoRealm item in items)
                            {
                                // Each span is removed in its own instance and transaction through
                                // DeleteVano. The Response of each call is discarded, so the
                                // success returned below does not depend on every deletion
                                // succeeding.
                                DeleteVano(item.IdVano);
                            }

                            return new Response
                            {
                                IsSuccess = true,
                                Message = "Registro del Vano Eliminado",
                                Result = true
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = ex.Message
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Empties the whole span table in one transaction, across all lines.
        /// </summary>
        public Response DeleteVanos()
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var transaction = _realm.BeginWrite())
                    {
                        try
                        {
                            // Removing from an already empty table is not treated as a special
                            // case and still returns success.
                            _realm.RemoveAll<VanoRealm>();
                            transaction.Commit();
                            return new Response
                            {
                                IsSuccess = true,
                                Message = "Registros de los Vanos Eliminados",
                                Result = true
                            };
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            return new Response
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
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        #endregion VANOS

        #region COMPONENTE

        /// <summary>
        /// Looks up one component by IdComponente and returns a plain Componente copy. When none
        /// exists it returns a failure with codMessage 10.
        /// </summary>
        public Response GetComponente(int id)
        {
            Response response;
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    var items = new Componente();
                    // This uses a filtered query with FirstOrDefault rather than a primary-key
                    // Find, so a missing id yields null instead of an exception.
                    var firstElement = _realm.All<ComponenteRealm>().Where(f => f.IdComponente == id).FirstOrDefault();
                    if (firstElement == null)
                    {
                        response = new Response
                        {
                            IsSuccess = false,
                            Message = "No existe datos del Componente",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existe el dato del Componente"
                            }
                        };
                    }
                    else
                    {
                        // The copy keeps only IdComponente and Descripcion, the only two fields
                        // read from the stored row.
                        items = new Componente
                        {
                            IdComponente = firstElement.IdComponente,
                            Descripcion = firstElement.Descripcion
                        };

                        response = new Response
                        {
                            IsSuccess = true,
                            Message = "OK",
                            Result = items
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Returns every stored component as plain Componente objects. An empty table is reported
        /// as a failure with codMessage 10, not as an empty list.
        /// </summary>
        public Response GetComponentes()
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Componente> items = new List<Componente>();

                    var elements = _realm.All<ComponenteRealm>();
                    // Count runs on the live query. The loop below reads the same query, inside
                    // the same open instance, again.
                    if (elements.Count() == 0)
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No existes datos de Componentes",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existe el datos de Componentes"
                            }
                        };
                    }
                    else
                    {
                        // Copying is needed because the Realm objects are no longer readable once
                        // the instance is disposed at the end of the block.
                        foreach (ComponenteRealm element in elements)
                        {
                            items.Add(new Componente
                            {
                                IdComponente = element.IdComponente,
                                Descripcion = element.Descripcion
                            });
                        }
                    }

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = items
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Inserts one component unless one with the same Descripcion already exists. When
        /// IdComponente is 0 it assigns the highest stored id plus one. The caller's object is
        /// updated with that id and returned as Result.
        /// </summary>
        public Response InsertComponente(ComponenteRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Descriptions are compared for exact equality, so "Aislador" and
                        // "aislador" count as different components.
                        int existReg = _realm.All<ComponenteRealm>().Where(
                            f => f.Descripcion == parametro.Descripcion
                            ).Count();

                        if (existReg > 0) isValidInsert = false;
                    }
                    catch (Exception ex)
                    {
                        // A failed duplicate query is only logged, and the insert proceeds.
                        System.Console.WriteLine(ex.Message);
                        isValidInsert = true;
                    }

                    if (isValidInsert)
                    {
                        // The id rule is the one used for spans: 1 for an empty table, otherwise
                        // the highest id plus one, with a highest id of 0 also giving 1.
                        if (parametro.IdComponente == 0)
                        {
                            int count = _realm.All<ComponenteRealm>().ToList().Count;

                            if (count == 0)
                                parametro.IdComponente = 1;
                            else
                            {
                                // With ids 3 and 7 stored, lastCode is 7 and the new component
                                // gets 8.
                                int lastCode = (_realm.All<ComponenteRealm>().OrderBy(a => a.IdComponente).LastOrDefault().IdComponente);

                                int code = (lastCode == 0 ? 1 : lastCode + 1);
                                parametro.IdComponente = code;
                            }
                        }

                        _realm.Write(() =>
                        {
                            // With update: false, a caller-supplied IdComponente that already
                            // exists makes Add throw, which ends as a failed response.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new ComponenteRealm { IdComponente = parametro.IdComponente, Descripcion = parametro.Descripcion }, update: false);
                        });

                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro del Componente Insertado",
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
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Inserts components one at a time through InsertComponente. Each accepted item is
        /// committed on its own before the next is checked.
        /// </summary>
        public Response InsertComponentes(List<ComponenteRealm> parametros)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    int contInsert = 0;
                    foreach (ComponenteRealm item in parametros)
                    {
                        // A duplicate Descripcion among the input items is stored only once,
                        // because the second item's check sees the first one already committed.
                        var resp = InsertComponente(item);
                        if (resp.IsSuccess)
                        {
                            contInsert++;
                        }
                    }

                    // As in InsertVanos, the response is a success only when something was inserted.
                    if (contInsert > 0)
                    {
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Todos los Registros de Componentes Insertados",
                            Result = parametros
                        };
                    }
                    else
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No se Registraron todos los datos."
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Replaces only the Descripcion of the component with primary key id. A missing id makes
        /// upd null, and the assignment throws into the catch.
        /// </summary>
        public Response UpdateComponente(int id, ComponenteRealm parametros)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // The id argument selects the row; parametros.IdComponente is not read.
                    var upd = _realm.Find<ComponenteRealm>(id);
                    _realm.Write(() =>
                    {
                        upd.Descripcion = parametros.Descripcion;

                        _realm.Add(upd, update: true);
                    });

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "Registro del Componente Actualizado",
                        Result = true
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Deletes one component by primary key inside a transaction that is committed only when a
        /// row was found and removed.
        /// </summary>
        public Response DeleteComponente(int id)
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var transaction = _realm.BeginWrite())
                    {
                        try
                        {
                            var itemToRemove = _realm.Find<ComponenteRealm>(id);

                            if (itemToRemove != null)
                            {
                                _realm.Remove(itemToRemove);
                                transaction.Commit();
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Registro del Componente Eliminado",
                                    Result = true
                                };
                            }
                            else
                            {
                                // A missing id still reports IsSuccess true and Result true; only
                                // the Message differs from a real deletion.
                                return new Response
                                {
                                    IsSuccess = true,
                                    Message = "Ningún Registro para Eliminar",
                                    Result = true
                                };
                            }
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            return new Response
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
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Empties the component table in one transaction and rolls it back if RemoveAll or Commit
        /// throws. Technical sheets keep their IdComponente values, since nothing here removes or
        /// changes them.
        /// </summary>
        public Response DeleteComponentes()
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var transaction = _realm.BeginWrite())
                    {
                        try
                        {
                            _realm.RemoveAll<ComponenteRealm>();
                            transaction.Commit();
                            return new Response
                            {
                                IsSuccess = true,
                                Message = "Registros de los Componentes Eliminados",
                                Result = true
                            };
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            return new Response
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
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        #endregion COMPONENTE

        #region FICHAS

        /// <summary>
        /// Looks up one technical sheet by IdFichaTecnicaGeneral and returns a plain
        /// FichaTecnicaGeneral copy of its four fields. A missing id gives a failure with
        /// codMessage 10.
        /// </summary>
        public Response GetFichaTecnicaGeneral(int id)
        {
            Response response;
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    var items = new FichaTecnicaGeneral();
                    // FirstOrDefault yields null for a missing id, which selects the failure
                    // branch instead of throwing.
                    var firstElement = _realm.All<FichaTecnicaGeneralRealm>().Where(f => f.IdFichaTecnicaGeneral == id).FirstOrDefault();
                    if (firstElement == null)
                    {
                        response = new Response
                        {
                            IsSuccess = false,
                            Message = "No existe datos de la Ficha Tecnica General",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existe el dato de la Ficha Tecnica General"
                            }
                        };
                    }
                    else
                    {
                        items = new FichaTecnicaGeneral
                        {
                            IdFichaTecnicaGeneral = firstElement.IdFichaTecnicaGeneral,
                            IdComponente = firstElement.IdComponente,
                            NombreFichaTecnica = firstElement.NombreFichaTecnica,
                            SiglaFichaTecnica = firstElement.SiglaFichaTecnica
                        };

                        response = new Response
                        {
                            IsSuccess = true,
                            Message = "OK",
                            Result = items
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Returns every stored technical sheet as plain copies. An empty table is reported as a
        /// failure with codMessage 10.
        /// </summary>
        public Response GetFichasTecnicasGeneral()
        {
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    List<FichaTecnicaGeneral> items = new List<FichaTecnicaGeneral>();

                    var elements = _realm.All<FichaTecnicaGeneralRealm>();
                    if (elements.Count() == 0)
                    {
                        return new Response
                        {
                            IsSuccess = false,
                            Message = "No existes datos de la Ficha Tecnica General",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existe el datos de la Ficha Tecnica General"
                            }
                        };
                    }
                    else
                    {
                        foreach (FichaTecnicaGeneralRealm element in elements)
                        {
                            items.Add(new FichaTecnicaGeneral
                            {
                                IdFichaTecnicaGeneral = element.IdFichaTecnicaGeneral,
                                IdComponente = element.IdComponente,
                                NombreFichaTecnica = element.NombreFichaTecnica,
                                SiglaFichaTecnica = element.SiglaFichaTecnica
                            });
                        }
                    }

                    return new Response
                    {
                        IsSuccess = true,
                        Message = "OK",
                        Result = items
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Returns the technical sheets whose IdComponente equals the argument, as plain copies. A
        /// component with no sheets gives a failure with codMessage 10, not an empty success.
        /// </summary>
        public Response GetFichasTecnicasGeneralByComponente(int idComponente)
        {
            Response response;
            try
            {
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    List<FichaTecnicaGeneral> items = new List<FichaTecnicaGeneral>();

                    // The query is filtered in Realm and then materialised with ToList, so the
                    // count and the loop below read one fixed set of rows.
                    var elements = _realm.All<FichaTecnicaGeneralRealm>().Where(f => f.IdComponente == idComponente).ToList();

                    // Both an unknown idComponente and a known component without sheets lead here,
                    // with the same message.
                    if (elements.Count() == 0)
                    {
                        response = new Response
                        {
                            IsSuccess = false,
                            Message = "No existes datos de la Ficha Tecnica General en base al Componente",
                            Error = new Errores
                            {
                                codMessage = 10,
                                descMessage = "No existe el datos de la Ficha Tecnica General en base al Componente"
                            }
                        };
                    }
                    else
                    {
                        foreach (FichaTecnicaGeneralRealm element in elements)
                        {
                            items.Add(new FichaTecnicaGeneral
                            {
                                IdFichaTecnicaGeneral = element.IdFichaTecnicaGeneral,
                                IdComponente = element.IdComponente,
                                NombreFichaTecnica = element.NombreFichaTecnica,
                                SiglaFichaTecnica = element.SiglaFichaTecnica
                            });
                        }

                        response = new Response
                        {
                            IsSuccess = true,
                            Message = "OK",
                            Result = items
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                response = new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Inserts one technical sheet unless the same component already has a sheet with the same
        /// NombreFichaTecnica. When IdFichaTecnicaGeneral is 0 it assigns the highest stored id
        /// plus one. The caller's object receives that id and is returned as Result.
        /// </summary>
        public Response InsertFichaTecnicaGeneral(FichaTecnicaGeneralRealm parametro)
        {
            try
            {
                bool isValidInsert = true;
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Names are unique only within one component. The same NombreFichaTecnica
                        // under two different IdComponente values counts as two separate sheets.
                        int existReg = _realm.All<FichaTecnicaGeneralRealm>().Where(
                            f => f.IdComponente == parametro.IdComponente
                            && f.NombreFichaTecnica == parametro.NombreFichaTecnica
                            ).Count();

                        if (existReg > 0) isValidInsert = false;
                    }
                    catch (Exception ex)
                    {
                        // A failed duplicate query is written to the console, and the insert goes
                        // ahead.
                        System.Console.WriteLine(ex.Message);
                        isValidInsert = true;
                    }

                    if (isValidInsert)
                    {
                        // Ids are generated the same way as for spans and components: 1 for an
                        // empty table, otherwise the highest stored id plus one.
                        if (parametro.IdFichaTecnicaGeneral == 0)
                        {
                            int count = _realm.All<FichaTecnicaGeneralRealm>().ToList().Count;

                            if (count == 0)
                                parametro.IdFichaTecnicaGeneral = 1;
                            else
                            {
                                // With sheet ids 1, 2 and 4 stored, lastCode is 4 and the new
                                // sheet gets 5.
                                int lastCode = (_realm.All<FichaTecnicaGeneralRealm>().OrderBy(a => a.IdFichaTecnicaGeneral).LastOrDefault().IdFichaTecnicaGeneral);

                                int code = (lastCode == 0 ? 1 : lastCode + 1);
                                parametro.IdFichaTecnicaGeneral = code;
                            }
                        }

                        _realm.Write(() =>
                        {
                            // With update: false, a caller-supplied id that already exists makes
                            // Add throw, which ends as a failed response.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new FichaTecnicaGeneralRealm
                            {
                                IdFichaTecnicaGeneral = parametro.IdFichaTecnicaGeneral,
                                IdComponente = parametro.IdComponente,
                                NombreFichaTecnica = parametro.NombreFichaTecnica,
                                SiglaFichaTecnica = parametro.SiglaFichaTecnica
                            }, update: false);
                        });

                        // Result is the caller's object with the id that was stored, so the caller
                        // can link to the new sheet without a further read.
                        return new Response
                        {
                            IsSuccess = true,
                            Message = "Registro de la Ficha Tecnica General Insertado",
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
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }

        #endregion FICHAS
    }
}
