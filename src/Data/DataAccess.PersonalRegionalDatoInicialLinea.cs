/*
 * Provides create, read, update and delete operations over Realm for four record kinds: Personal,
 * Regional, Linea and DatoInicial. Each call opens its own Realm instance in a using block, does
 * its work and returns a Response instead of throwing, with IsSuccess false and the exception
 * message on failure. Reads copy each Realm object into a plain model (Personal, Regional, Linea,
 * DatoInicial), so results stay usable after the instance is disposed. Inserts check for a
 * duplicate, assign the next integer id when the id is 0, and store a copy of the object.
 * DatoInicial uses dbName, while every other section uses Conexion.miConexion.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using CylaNo.Models;
using CylaNo.Data;

namespace CylaNo.Data
{
    public partial class DataAccess
    {

        #region Personal
        /// <summary>
        /// Looks up one Personal by IdPersonal and returns a detached Personal copy in Result. A
        /// missing id gives a failed Response with codMessage 10, not an exception.
        /// </summary>
        public Response GetPersonal(int id)
        {
            Personal datos = new Personal();
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    // Filters with Where and FirstOrDefault instead of Find, so a missing id
                    // yields null rather than an exception.
                    var read = db.All<PersonalRealm>().Where(f => f.IdPersonal == id).FirstOrDefault();
                    if (read == null)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe datos del Personal", Error = new Errores { codMessage = 10, descMessage = "No existe el dato del Personal" } };
                    }
                    else
                    {
                        // Copying the fields here is what keeps Result readable after the using
                        // block disposes the Realm instance.
                        datos = new Personal
                        {
                            IdPersonal = read.IdPersonal,
                            Nombre = read.Nombre,
                            IdRegional = read.IdRegional
                        };
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                // Any Realm error, such as failing to open the database, ends here as a failed
                // Response with only the exception message and no Error object.
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Returns every Personal record as a List&lt;Personal&gt; of copies, in the order Realm
        /// yields them. An empty table counts as a failure, not as an empty successful list.
        /// </summary>
        public Response GetPersonales()
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Personal> datos = new List<Personal>();
                    var read = db.All<PersonalRealm>();
                    // Callers must check IsSuccess before casting Result, because on this branch
                    // Result is null rather than an empty list.
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe datos del Personal", Error = new Errores { codMessage = 10, descMessage = "No existe el dato del Personal" } };
                    }
                    else
                    {
                        foreach (PersonalRealm item in read)
                        {
                            datos.Add(new Personal
                            {
                                IdPersonal = item.IdPersonal,
                                Nombre = item.Nombre,
                                IdRegional = item.IdRegional

                            });
                        }
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /*Regional*/
        public Response GetPersonalesByRegional(int idRegional)
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Personal> datos = new List<Personal>();
                    // Returns Personal records of one regional, sorted by Nombre. The query is
                    // turned into a list before the loop, so sorting and filtering happen once.
                    var read = db.All<PersonalRealm>().Where(i => i.IdRegional == idRegional).OrderBy(o => o.Nombre).ToList();
                    // The empty check runs before the IdPersonal 1 exclusion below. If the
                    // regional holds only the record with IdPersonal 1, the count is 1, so the
                    // call succeeds with an empty list.
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe datos del Personal y la regional Seleccionada", Error = new Errores { codMessage = 10, descMessage = "No existe el dato del Personal y la regional Seleccionada" } };
                    }
                    else
                    {
                        foreach (PersonalRealm item in read)
                        {
                            // The check is on the id value only, so the record with IdPersonal 1
                            // is left out of every regional's list.
                            if (item.IdPersonal != 1)//No se incluye a Personal General por defecto
                            {
                                datos.Add(new Personal
                                {
                                    IdPersonal = item.IdPersonal,
                                    Nombre = item.Nombre,
                                    IdRegional = item.IdRegional

                                });
                            }
                        }
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Adds one Personal unless one with the same Nombre already exists. When IdPersonal is 0,
        /// it assigns the next id and writes it back into the caller's object. Any other id is kept
        /// as given; if that id is already taken, Add throws and the outer catch returns a failure.
        /// </summary>
        public Response InsertPersonal(PersonalRealm personal)
        {
            try
            {
                // Starts as true, so insertion goes ahead unless the duplicate check below
                // positively finds a match.
                bool  verificar = true;
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // The duplicate test compares Nombre only. A second person with the same
                        // name in a different regional is refused too.
                        var reader = _realm.All<PersonalRealm>().Count(f => f.Nombre == personal.Nombre);
                        if (reader > 0)
                            verificar = false;
                    }
                    catch (Exception e)
                    {
                        // If the duplicate query throws, the error is only written to the console
                        // and the insert still goes ahead.
                        Console.WriteLine(e.Message);
                        verificar = true;
                    }
                    if (verificar)
                    {
                        // Id 0 means "assign one". An empty table starts at 1. Otherwise the id is
                        // the highest existing IdPersonal plus one.
                        if (personal.IdPersonal == 0)
                        {
                            if (_realm.All<PersonalRealm>().ToList().Count == 0)
                                personal.IdPersonal = 1;
                            else
                            {
                                // Ordering by IdPersonal and taking the last gives the maximum,
                                // not the count. With ids 1, 2 and 5 stored, lastPersonal is 5 and
                                // the new id is 6. If the maximum stored id is 0, the new id
                                // becomes 1.
                                var lastPersonal = _realm.All<PersonalRealm>().OrderBy(a => a.IdPersonal).LastOrDefault().IdPersonal;
                                var newId = lastPersonal == 0 ? 1 : lastPersonal + 1;
                                personal.IdPersonal = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // With update: false, Add throws if an object with the same primary
                            // key already exists. The outer catch turns that into a failed
                            // Response carrying the exception message.
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new PersonalRealm { IdPersonal = personal.IdPersonal, Nombre = personal.Nombre, IdRegional = personal.IdRegional }, update: false);
                        });
                        // Result is the caller's own object, now holding the assigned IdPersonal,
                        // so callers can read the new id from it.
                        return new Response() { IsSuccess = true, Message = "Registro del Personal Insertado", Result = personal };
                    }
                    else
                    {
                        // The duplicate case returns IsSuccess false but still sets Result to the
                        // unchanged input, unlike the exception path.
                        return new Response() { IsSuccess = false, Message = "Registro existente, no es posible insertar.", Result = personal };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Inserts a list by calling InsertPersonal for each item. Each item goes through the same
        /// duplicate check and id assignment, in list order, so ids assigned earlier in the list
        /// feed the maximum used by later items.
        /// </summary>
        public Response InsertPersonales(List<PersonalRealm> personal)
        {
            try
            {
                // This instance is opened and held for the whole loop, but the inserts themselves
                // run through InsertPersonal, which opens its own instance each time.
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    int count = 0;
                    foreach (PersonalRealm item in personal)
                    {
                        // Each item is written in its own transaction. A failure on one item does
                        // not undo the items already written, and the loop goes on to the next
                        // item.
                        if (InsertPersonal(item).IsSuccess)
                        {
                            count++;
                        }
                    }
                    if (count > 0)
                    {
                        // Reports success when at least one item was inserted, even if others were
                        // refused. Result is the input list, whose items now carry their assigned
                        // ids.
                        return new Response() { IsSuccess = true, Message = "Todos los Registros del Personal Insertados", Result = personal };
                    }
                    else
                    {
                        // Nothing was inserted, so the batch is reported as a failure.
                        return new Response() { IsSuccess = false, Message = "No se Registraron todos los datos." };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Overwrites Nombre and IdRegional of the Personal whose primary key equals id. IdPersonal
        /// itself is never changed. Result is true, not the updated record.
        /// </summary>
        public Response UpdatePersonal(int id, PersonalRealm personal)
        {
            try
            {
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // Find looks up by primary key. If no record has that id, upd is null, the
                    // assignments below throw inside Write, and the outer catch reports a failed
                    // Response.
                    var upd = _realm.Find<PersonalRealm>(id);
                    _realm.Write(() =>
                    {
                        // The fields are set inside Write because a managed Realm object can only
                        // be changed within a write transaction.
                        upd.Nombre = personal.Nombre;
                        upd.IdRegional = personal.IdRegional;
                        _realm.Add(upd, update: true);
                    });
                    return new Response() { IsSuccess = true, Message = "Registro del Personal Actualizado", Result = true };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Removes one Personal by primary key inside an explicit transaction. A missing id is
        /// still reported as success.
        /// </summary>
        public Response DeletePersonal(int id)
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    // An explicit transaction lets the catch below roll back on error. When the id
                    // is missing, the transaction is disposed without Commit, so nothing is
                    // written.
                    using (var tran = db.BeginWrite())
                    {
                        try
                        {
                            var remove = db.Find<PersonalRealm>(id);
                            if (remove != null)
                            {
                                db.Remove(remove);
                                tran.Commit();
                                return new Response() { IsSuccess = true, Message = "Registro del Personal Eliminado", Result = true };
                            }
                            // This branch returns IsSuccess true with Result true, so callers
                            // cannot tell "deleted" from "nothing to delete" except by Message.
                            return new Response() { IsSuccess = true, Message = "Ningún Registro del Personal para Eliminar", Result = true };
                        }
                        catch (Exception e)
                        {
                            // Rollback drops the pending removal so the database is left as it was
                            // before this call.
                            tran.Rollback();
                            return new Response() { IsSuccess = false, Message = e.Message };
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Removes every Personal record in one transaction. An empty table still counts as
        /// success.
        /// </summary>
        public Response DeletePersonales()
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var tran = db.BeginWrite())
                    {
                        try
                        {
                            // RemoveAll deletes the whole type at once; either all records go or,
                            // on error, the rollback keeps them all.
                            db.RemoveAll<PersonalRealm>();
                            tran.Commit();
                            return new Response() { IsSuccess = true, Message = "Registros del Personal Eliminados", Result = true };
                        }
                        catch (Exception e)
                        {
                            tran.Rollback();
                            return new Response() { IsSuccess = false, Message = e.Message };
                        }
                    }
                }

            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        #endregion
        #region Regional
        /// <summary>
        /// Looks up one Regional by IdRegional and returns a detached Regional copy with Nombre and
        /// Sigla. A missing id gives a failed Response with codMessage 10.
        /// </summary>
        public Response GetRegional(int id)
        {
            Regional datos = new Regional();
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    var read = db.All<RegionalRealm>().Where(f => f.IdRegional == id).FirstOrDefault();
                    if (read == null)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe datos de la Regional", Error = new Errores { codMessage = 10, descMessage = "No existe el dato de la Regional" } };
                    }
                    else
                    {
                        datos = new Regional
                        {
                            IdRegional = read.IdRegional,
                            Nombre = read.Nombre,
                            Sigla = read.Sigla
                        };
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Returns all Regional records as a List&lt;Regional&gt; of copies. An empty table gives
        /// IsSuccess false and a null Result rather than an empty list.
        /// </summary>
        public Response GetRegionales()
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Regional> datos = new List<Regional>();
                    var read = db.All<RegionalRealm>();
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existes datos de Regionales", Error = new Errores { codMessage = 10, descMessage = "No existe el datos de Regionales" } };
                    }
                    else
                    {
                        foreach (RegionalRealm item in read)
                        {
                            datos.Add(new Regional
                            {
                                IdRegional = item.IdRegional,
                                Nombre = item.Nombre,
                                Sigla = item.Sigla
                            });
                        }
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Adds one Regional unless one with the same Nombre and Sigla already exists. It follows
        /// the same id assignment rule as InsertPersonal and writes the assigned IdRegional back
        /// into the caller's object, which is returned as Result.
        /// </summary>
        public Response InsertRegional(RegionalRealm parametro)
        {
            try
            {
                bool verificar = true;
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Both fields must match to count as a duplicate. Same Nombre with a
                        // different Sigla is accepted as a new Regional.
                        var reader = _realm.All<RegionalRealm>().Count(f => f.Nombre == parametro.Nombre && f.Sigla == parametro.Sigla);
                        if (reader > 0) verificar = false;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        verificar = true;
                    }
                    if (verificar)
                    {
                        if (parametro.IdRegional == 0)
                        {
                            if (_realm.All<RegionalRealm>().ToList().Count == 0)
                                parametro.IdRegional = 1;
                            else
                            {
                                // The highest IdRegional plus one. With ids 1 and 3 stored, the
                                // new Regional gets id 4.
                                var lastRegional = _realm.All<RegionalRealm>().OrderBy(a => a.IdRegional).LastOrDefault().IdRegional;
                                var newId = lastRegional == 0 ? 1 : lastRegional + 1;
                                parametro.IdRegional = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new RegionalRealm { IdRegional = parametro.IdRegional, Nombre = parametro.Nombre, Sigla = parametro.Sigla }, update: false);
                        });
                        return new Response() { IsSuccess = true, Message = "Registro de la Regional Insertado", Result = parametro };
                    }
                    else
                    {
                        return new Response() { IsSuccess = false, Message = "Registro existente, no es posible insertar.", Result = parametro };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Inserts each Regional through InsertRegional, one transaction per item. Returns success
        /// if at least one was inserted, with the input list as Result. An empty list or an
        /// all-duplicate list returns failure.
        /// </summary>
        public Response InsertRegionales(List<RegionalRealm> parametros)
        {
            try
            {
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    int count = 0;
                    foreach (RegionalRealm item in parametros)
                    {
                        if (InsertRegional(item).IsSuccess)
                        {
                            count++;
                        }
                    }
                    if(count > 0)
                    {
                        return new Response() { IsSuccess = true, Message = "Todos los Registros de la Regional Insertados", Result = parametros };
                    }
                    else
                    {
                        return new Response() { IsSuccess = false, Message = "No se Registraron todos los datos." };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Overwrites Nombre and Sigla of the Regional found by primary key. IdRegional is kept. A
        /// missing id makes upd null, and the resulting exception is returned as a failed Response.
        /// </summary>
        public Response UpdateRegional(int id, RegionalRealm parametros)
        {
            try
            {
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    var upd = _realm.Find<RegionalRealm>(id);
                    _realm.Write(() =>
                    {
                        upd.Nombre = parametros.Nombre;
                        upd.Sigla = parametros.Sigla;
                        _realm.Add(upd, update: true);
                    });

                    return new Response() { IsSuccess = true, Message = "Registro de la Regional Actualizado", Result = true };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Removes one Regional by primary key in an explicit transaction. It returns success both
        /// when a record was removed and when none had that id. Personal or Linea records that
        /// carry this IdRegional are not touched here.
        /// </summary>
        public Response DeleteRegional(int id)
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var tran = db.BeginWrite())
                    {
                        try
                        {
                            var remove = db.Find<RegionalRealm>(id);
                            if (remove != null)
                            {
                                db.Remove(remove);
                                tran.Commit();
                                return new Response() { IsSuccess = true, Message = "Registro de la Regional Eliminado", Result = true };
                            }
                            return new Response() { IsSuccess = true, Message = "Ningún Registro de la Regional para Eliminar", Result = true };
                        }
                        catch (Exception e)
                        {
                            tran.Rollback();
                            return new Response() { IsSuccess = false, Message = e.Message };
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Deletes all Regional records in one transaction, rolling back on error. It does not
        /// touch Personal or Linea records that reference them.
        /// </summary>
        public Response DeleteRegionales()
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    using (var tran = db.BeginWrite())
                    {
                        try
                        {
                            db.RemoveAll<RegionalRealm>();
                            tran.Commit();
                            return new Response() { IsSuccess = true, Message = "Registros de las Regionales Eliminados", Result = true };
                        }
                        catch (Exception e)
                        {
                            tran.Rollback();
                            return new Response() { IsSuccess = false, Message = e.Message };
                        }
                    }
                }

            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        #endregion
        #region DatoInicial
        /// <summary>
        /// Reads the single DatoInicial record from the database named by dbName, not
        /// Conexion.miConexion. It returns its IdRegional, IdPersonal and IsAdmin as a detached
        /// DatoInicial.
        /// </summary>
        public Response GetDatoInicial()
        {
            try
            {
                using (var db = Realm.GetInstance(dbName))
                {
                    DatoInicialRealm datos = new DatoInicialRealm();
                    var read = db.All<DatoInicialRealm>();
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe Datos Iniciales", Error = new Errores { codMessage = 10, descMessage = "No existe Datos Iniciales" } };
                    }
                    else
                    {
                        // First is taken without ordering. InsertDatoInicial clears the table
                        // before each add, so through these methods at most one record exists.
                        datos = read.First();//Solo habra un registro
                    }
                    // A new DatoInicial is built here so Result does not point at a Realm object
                    // that dies with the using block.
                    return new Response() { IsSuccess = true, Message = "OK", Result = new DatoInicial { IdRegional = datos.IdRegional, IdPersonal = datos.IdPersonal, IsAdmin = datos.IsAdmin} };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Replaces the stored DatoInicial: it clears the table first, then adds a copy of
        /// datoInicial and returns the caller's object as Result.
        /// </summary>
        public Response InsertDatoInicial(DatoInicialRealm datoInicial)
        {
            // This call is outside the try and its Response is ignored. DeleteDatoInicial catches
            // its own errors, so if clearing fails the add below still runs.
            DeleteDatoInicial(); //Por seguridad
            try
            {
                using (Realm _realm = Realm.GetInstance(dbName))
                {
                    _realm.Write(() =>
                    {
                        // A copy is stored, so the caller's object, returned as Result, stays readable
                        // once the instance is disposed.
                        _realm.Add(new DatoInicialRealm { IdRegional = datoInicial.IdRegional, IdPersonal = datoInicial.IdPersonal, IsAdmin = datoInicial.IsAdmin }, update: false);
                    });
                    return new Response() { IsSuccess = true, Message = "Dato Inicial Insertado", Result = datoInicial };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Removes every DatoInicial record from the dbName database in one transaction. It is also
        /// called by InsertDatoInicial to keep the table to a single record.
        /// </summary>
        public Response DeleteDatoInicial()
        {
            try
            {
                using (var db = Realm.GetInstance(dbName))
                using (var tran = db.BeginWrite())
                {
                    try
                    {
                        db.RemoveAll<DatoInicialRealm>();
                        tran.Commit();
                        return new Response() { IsSuccess = true, Message = "Datos Iniciales Eliminados", Result = true };
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        return new Response() { IsSuccess = false, Message = e.Message };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        #endregion
        #region Linea
        /// <summary>
        /// Looks up one Linea by IdLinea and returns a detached Linea with Nombre, Matricula,
        /// IdRegional and Sigla. A missing id gives a failed Response with codMessage 10.
        /// </summary>
        public Response GetLinea(int id)
        {
            Linea datos = new Linea();
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    var read = db.All<LineaRealm>().Where(f => f.IdLinea == id).FirstOrDefault();
                    if (read == null)
                    {
                        return new Response() { IsSuccess = false, Message = "No existe datos de la Linea", Error = new Errores { codMessage = 10, descMessage = "No existe el dato de la Linea" } };
                    }
                    else
                    {
                        datos = new Linea
                        {
                            IdLinea = read.IdLinea,
                            Nombre = read.Nombre,
                            Matricula = read.Matricula,
                            IdRegional = read.IdRegional,
                            Sigla = read.Sigla,
                        };
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Returns all Linea records as copies, unsorted and across all regionals. An empty table
        /// gives IsSuccess false and a null Result.
        /// </summary>
        public Response GetLineas()
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Linea> datos = new List<Linea>();
                    var read = db.All<LineaRealm>();
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existen datos de las Lineas", Error = new Errores { codMessage = 10, descMessage = "No existen datos de las Lineas" } };
                    }
                    else
                    {
                        foreach (LineaRealm item in read)
                        {
                            datos.Add(new Linea
                            {
                                IdLinea = item.IdLinea,
                                Nombre = item.Nombre,
                                Matricula = item.Matricula,
                                IdRegional = item.IdRegional,
                                Sigla = item.Sigla,
                            });
                        }
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Returns the Linea records of one regional, sorted by Nombre. Unlike
        /// GetPersonalesByRegional, no id is left out of the list.
        /// </summary>
        public Response GetLineasByRegional(int idRegional)
        {
            try
            {
                using (var db = Realm.GetInstance(Conexion.miConexion))
                {
                    List<Linea> datos = new List<Linea>();
                    // The ToList call materializes the filtered, sorted query once before it is
                    // counted and copied.
                    var read = db.All<LineaRealm>().Where(i => i.IdRegional == idRegional).OrderBy(o => o.Nombre).ToList();
                    if (read.Count() == 0)
                    {
                        return new Response() { IsSuccess = false, Message = "No existen datos de las Lineas en la Regional seleccionada", Error = new Errores { codMessage = 10, descMessage = "No existen datos de las Lineas en la Regional seleccionada" } };
                    }
                    else
                    {
                        foreach (LineaRealm item in read)
                        {
                            datos.Add(new Linea
                            {
                                IdLinea = item.IdLinea,
                                Nombre = item.Nombre,
                                Matricula = item.Matricula,
                                IdRegional = item.IdRegional,
                                Sigla = item.Sigla,
                            });
                        }
                    }
                    return new Response() { IsSuccess = true, Message = "OK", Result = datos };
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Adds one Linea unless one with the same Nombre, Matricula and IdRegional exists. When
        /// IdLinea is 0, it assigns the highest IdLinea plus one, or 1 for an empty table, and
        /// writes that id back into the caller's object.
        /// </summary>
        public Response InsertLinea(LineaRealm parametro)
        {
            try
            {
                bool verificar = true;
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    try
                    {
                        // Sigla is not part of the duplicate key. The same name and Matricula in a
                        // different regional counts as a new Linea.
                        var reader = _realm.All<LineaRealm>().Count(f => f.Nombre == parametro.Nombre && f.Matricula == parametro.Matricula && f.IdRegional == parametro.IdRegional);
                        if (reader > 0) verificar = false;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        verificar = true;
                    }
                    if (verificar)
                    {
                        if (parametro.IdLinea == 0)
                        {
                            if (_realm.All<LineaRealm>().ToList().Count == 0)
                                parametro.IdLinea = 1;
                            else
                            {
                                // With ids 2, 4 and 7 stored, lastLinea is 7 and the new Linea
                                // gets id 8.
                                var lastLinea = _realm.All<LineaRealm>().OrderBy(a => a.IdLinea).LastOrDefault().IdLinea;
                                var newId = lastLinea == 0 ? 1 : lastLinea + 1;
                                parametro.IdLinea = newId;
                            }
                        }
                        _realm.Write(() =>
                        {
                            // A copy is stored, so the caller's object, returned as Result, stays readable
                            // once the instance is disposed.
                            _realm.Add(new LineaRealm
                            {
                                IdLinea = parametro.IdLinea,
                                Nombre = parametro.Nombre,
                                Matricula = parametro.Matricula,
                                IdRegional = parametro.IdRegional,
                                Sigla = parametro.Sigla
                            }, update: false);
                        });
                        return new Response() { IsSuccess = true, Message = "Registro de la Linea Insertado", Result = parametro };
                    }
                    else
                    {
                        return new Response() { IsSuccess = false, Message = "Registro existente, no es posible insertar.", Result = parametro };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        /// <summary>
        /// Inserts each Linea through InsertLinea, one transaction per item, and counts the
        /// successes. Any success makes the batch succeed with the input list, which now holds the
        /// assigned ids, as Result.
        /// </summary>
        public Response InsertLineas(List<LineaRealm> parametros)
        {
            try
            {
                using (Realm _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    int count = 0;
                    foreach (LineaRealm item in parametros)
                    {
                        if (InsertLinea(item).IsSuccess)
                        {
                            count++;
                        }
                    }
                    if (count > 0)
                    {
                        return new Response() { IsSuccess = true, Message = "Todos los Registros de la Linea Insertados", Result = parametros };
                    }
                    else
                    {
                        return new Response() { IsSuccess = false, Message = "No se Registraron todos los datos." };
                    }
                }
            }
            catch (Exception e)
            {
                return new Response() { IsSuccess = false, Message = e.Message };
            }
        }
        #endregion
    }
}
