/*
 * Looks up FichaTecnicaCadenaRealm records in the local Realm database and returns them wrapped in
 * a Response. The integer criterioPar chooses which properties of the parametro record act as
 * filters. Each branch queries the realm, then copies every match field by field into a plain
 * FichaTecnicaCadena, so the returned data does not depend on the realm instance that the using
 * block disposes. Criteria 2, 3, 4, 6, 100, 101 and 102 return the first match as one object; 5,
 * 7, 8, 9 and any other value return a list. Several filters also accept a stored zero in place of
 * the requested value, and both not-found cases and exceptions come back as a Response with
 * IsSuccess false instead of a thrown error.
 */
using CylaNo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;
using Xamarin.Forms;


namespace CylaNo.Data
{
    public partial class DataAccess
    {
        /// <summary>
        /// The type of Result depends on the branch taken: a FichaTecnicaCadena for single-record
        /// criteria, a List&lt;FichaTecnicaCadena&gt; for list criteria, and the integer 0 when
        /// nothing matches. Callers must check IsSuccess before casting Result. The Error object is
        /// filled only in the not-found cases, each with codMessage 10; on an exception only
        /// IsSuccess and Message are set.
        /// </summary>
        public Response GetFichaTecnicaCadenaByParametros(FichaTecnicaCadenaRealm parametro, int criterioPar)
        {
            Response response = new Response();
            // Opening the realm and running every query happen inside this try, so a failure in
            // either is reported through the catch below instead of reaching the caller.
            try
            {
                // The realm is opened with the configuration held in Conexion.miConexion and
                // disposed when the chosen branch finishes, which is why each result is copied
                // into plain objects before the block ends.
                using (var realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // Criterion 2 requires IdOrdenTrabajoInterno and IdVano to be equal, and
                    // IdComponente to equal the requested value or be 0 in the stored record. For
                    // example, a request for IdComponente 7 matches stored records with 7 or 0,
                    // but a request for 0 matches only stored zeros, because both sides of the OR
                    // then test for 0.
                    if (criterioPar == 2)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // No OrderBy is applied, so when a record with the specific IdComponente
                        // and one with IdComponente 0 both match, which one FirstOrDefault returns
                        // depends on the order in which Realm yields them.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano && (f.IdComponente == parametro.IdComponente || f.IdComponente == 0)).FirstOrDefault();
                        // A null from FirstOrDefault means no record met every condition.
                        if (listaFichaTabajoTemp == null)
                        {
                            // The failure response puts the integer 0 in Result, so a caller that
                            // casts Result to FichaTecnicaCadena without checking IsSuccess gets
                            // an invalid cast.
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                        }
                        else
                        {
                            // Nineteen properties are copied from the managed Realm object into a
                            // new plain model. Each branch repeats this mapping, so a property
                            // added to both classes has to be added to every one of them.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Result holds the copied object itself, not a list, so callers of
                            // criterion 2 cast it to FichaTecnicaCadena.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 3)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 3 requires IdOrdenTrabajoInterno, IdVano and IdComponente to
                        // be equal. IdTipoCadena, IdTipoEstructura and IdParametroCadena each
                        // accept the requested value or a stored 0. For example, a request with 4,
                        // 2 and 9 for those three matches a stored record holding 4, 0 and 9, or
                        // one holding 0, 0 and 0, as long as the other three fields agree.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano && (f.IdTipoCadena == parametro.IdTipoCadena || f.IdTipoCadena == 0) && (f.IdTipoEstructura == parametro.IdTipoEstructura || f.IdTipoEstructura == 0) && f.IdComponente == parametro.IdComponente && (f.IdParametroCadena == parametro.IdParametroCadena || f.IdParametroCadena == 0)).FirstOrDefault();
                        // The message text varies between criteria while codMessage stays 10, so
                        // callers detecting the not-found case can rely on IsSuccess or codMessage
                        // rather than on the wording.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // IdSubParametroCadena and IdFichaTecnicaGeneral are copied even
                            // though this filter does not test them, so they show whatever the
                            // first match happens to hold.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Result is the single record that FirstOrDefault picked from those
                            // passing the wildcard filter.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 4)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 4 uses no zero wildcards: IdOrdenTrabajoInterno, IdTipoCadena,
                        // IdComponente, IdParametroCadena and IdSubParametroCadena must all be
                        // equal. IdVano is not tested, so records for the same combination under
                        // different IdVano values all qualify and FirstOrDefault returns one of
                        // them.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno  && f.IdTipoCadena == parametro.IdTipoCadena && f.IdComponente == parametro.IdComponente && f.IdParametroCadena == parametro.IdParametroCadena && f.IdSubParametroCadena == parametro.IdSubParametroCadena).FirstOrDefault();
                        // The not-found text and code are the same as in criterion 3.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // IdVano is copied from the stored record, so a caller can read which
                            // IdVano the returned match belongs to, since the filter did not fix
                            // it.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Like criteria 2 and 3, the success Result is a single
                            // FichaTecnicaCadena.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 5)
                    {
                        // The list criteria collect plain copies in a new list. On a miss this
                        // list is discarded and Result becomes 0 instead, so a successful list
                        // response always holds at least one element.
                        List<FichaTecnicaCadena> listaFichaTecnica = new List<FichaTecnicaCadena>();
                        // IdOrdenTrabajoInterno, IdTipoCadena and IdVano must be equal. Without
                        // FirstOrDefault, the query stays a lazy Realm result until ToList is
                        // called.
                        var lista_FichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdTipoCadena == parametro.IdTipoCadena && f.IdVano == parametro.IdVano);
                        // The emptiness test materializes the result with ToList, and the foreach
                        // below calls ToList again, so the result is enumerated twice.
                        if (lista_FichaTabajoTemp == null || lista_FichaTabajoTemp.ToList().Count == 0)
                        {
                            // Result is set to the integer 0 here, not to an empty list, so
                            // callers must test IsSuccess before casting to the list type.
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // Each managed record is copied into its own FichaTecnicaCadena, in
                            // the order the ToList snapshot yields them.
                            foreach (var lista_FichaTabajo in lista_FichaTabajoTemp.ToList())
                            {
                                listaFichaTecnica.Add(new FichaTecnicaCadena
                                {
                                    IdFichaTecnicaCadena = lista_FichaTabajo.IdFichaTecnicaCadena,
                                    IdOrdenTrabajoInterno = lista_FichaTabajo.IdOrdenTrabajoInterno,
                                    IdParametroCadena = lista_FichaTabajo.IdParametroCadena,
                                    IdSubParametroCadena = lista_FichaTabajo.IdSubParametroCadena,
                                    IdComponente = lista_FichaTabajo.IdComponente,
                                    IdFichaTecnicaGeneral = lista_FichaTabajo.IdFichaTecnicaGeneral,
                                    IdTipoCadena = lista_FichaTabajo.IdTipoCadena,
                                    IdTipoEstructura = lista_FichaTabajo.IdTipoEstructura,
                                    IdOrdenTrabajoDetalle = lista_FichaTabajo.IdOrdenTrabajoDetalle,
                                    IdOrdenTrabajo = lista_FichaTabajo.IdOrdenTrabajo,
                                    IdVano = lista_FichaTabajo.IdVano,
                                    ConDefecto = lista_FichaTabajo.ConDefecto,
                                    FechaRegistro = lista_FichaTabajo.FechaRegistro,
                                    HoraRegistro = lista_FichaTabajo.HoraRegistro,
                                    Numerico = lista_FichaTabajo.Numerico,
                                    Lista = lista_FichaTabajo.Lista,
                                    Archivo = lista_FichaTabajo.Archivo,
                                    Texto = lista_FichaTabajo.Texto,
                                    Observaciones = lista_FichaTabajo.Observaciones
                                });
                            }
                            // Result is a List<FichaTecnicaCadena>, so criterion 5 callers cast to
                            // the list type, unlike criteria 2 to 4.
                            response = new Response { IsSuccess = true, Message = "OK", Result = listaFichaTecnica };
                        }
                    }
                    else if (criterioPar == 6)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 6 requires IdOrdenTrabajoInterno, IdComponente and IdVano to
                        // be equal, and IdFichaTecnicaGeneral to equal the requested value or a
                        // stored 0. A request with IdFichaTecnicaGeneral 12 accepts stored 12 or
                        // 0, and FirstOrDefault picks one of them without any ordering.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdComponente == parametro.IdComponente && f.IdVano == parametro.IdVano && (f.IdFichaTecnicaGeneral == parametro.IdFichaTecnicaGeneral || f.IdFichaTecnicaGeneral == 0)).FirstOrDefault();
                        // If parametro.IdFichaTecnicaGeneral is 0, only stored records with 0 in
                        // that field can match.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // IdTipoCadena, IdTipoEstructura and the parameter ids are copied as
                            // stored, since this filter leaves them unconstrained.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // A single FichaTecnicaCadena is returned, even when several records
                            // satisfy the filter.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 7)
                    {
                        List<FichaTecnicaCadena> listaFichaTecnica = new List<FichaTecnicaCadena>();
                        // Criterion 7 requires IdOrdenTrabajoInterno, IdTipoEstructura and IdVano
                        // to be equal and returns every match. Unlike criterion 3, a stored
                        // IdTipoEstructura of 0 does not match a nonzero request here.
                        var lista_FichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdTipoEstructura == parametro.IdTipoEstructura && f.IdVano == parametro.IdVano);
                        // As in criterion 5, an empty result becomes a failure rather than an
                        // empty list.
                        if (lista_FichaTabajoTemp == null || lista_FichaTabajoTemp.ToList().Count == 0)
                        {
                            // Message and descMessage carry different wording in this branch, so
                            // code that shows one or the other displays different text; codMessage
                            // is still 10.
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica del Tipo de Estructura", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Estructura" } };
                        }
                        else
                        {
                            // IdTipoCadena is not filtered, so the list can mix records of several
                            // IdTipoCadena values under the same IdTipoEstructura.
                            foreach (var lista_FichaTabajo in lista_FichaTabajoTemp.ToList())
                            {
                                listaFichaTecnica.Add(new FichaTecnicaCadena
                                {
                                    IdFichaTecnicaCadena = lista_FichaTabajo.IdFichaTecnicaCadena,
                                    IdOrdenTrabajoInterno = lista_FichaTabajo.IdOrdenTrabajoInterno,
                                    IdParametroCadena = lista_FichaTabajo.IdParametroCadena,
                                    IdSubParametroCadena = lista_FichaTabajo.IdSubParametroCadena,
                                    IdComponente = lista_FichaTabajo.IdComponente,
                                    IdFichaTecnicaGeneral = lista_FichaTabajo.IdFichaTecnicaGeneral,
                                    IdTipoCadena = lista_FichaTabajo.IdTipoCadena,
                                    IdTipoEstructura = lista_FichaTabajo.IdTipoEstructura,
                                    IdOrdenTrabajoDetalle = lista_FichaTabajo.IdOrdenTrabajoDetalle,
                                    IdOrdenTrabajo = lista_FichaTabajo.IdOrdenTrabajo,
                                    IdVano = lista_FichaTabajo.IdVano,
                                    ConDefecto = lista_FichaTabajo.ConDefecto,
                                    FechaRegistro = lista_FichaTabajo.FechaRegistro,
                                    HoraRegistro = lista_FichaTabajo.HoraRegistro,
                                    Numerico = lista_FichaTabajo.Numerico,
                                    Lista = lista_FichaTabajo.Lista,
                                    Archivo = lista_FichaTabajo.Archivo,
                                    Texto = lista_FichaTabajo.Texto,
                                    Observaciones = lista_FichaTabajo.Observaciones
                                });
                            }
                            // Result is a List<FichaTecnicaCadena>.
                            response = new Response { IsSuccess = true, Message = "OK", Result = listaFichaTecnica };
                        }
                    }
                    else if (criterioPar == 8)
                    {
                        List<FichaTecnicaCadena> listaFichaTecnica = new List<FichaTecnicaCadena>();
                        // Criterion 8 requires IdOrdenTrabajoInterno, IdVano and IdComponente to
                        // be equal. This is the same filter as criterion 101, but it returns every
                        // match instead of the first one.
                        var lista_FichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano && f.IdComponente == parametro.IdComponente);
                        // The not-found texts below are the same as criterion 7's, although this
                        // filter does not test IdTipoEstructura.
                        if (lista_FichaTabajoTemp == null || lista_FichaTabajoTemp.ToList().Count == 0)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica del Tipo de Estructura", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Estructura" } };
                        }
                        else
                        {
                            // The list can hold records with differing IdTipoCadena,
                            // IdTipoEstructura and parameter ids, since none of those are
                            // filtered.
                            foreach (var lista_FichaTabajo in lista_FichaTabajoTemp.ToList())
                            {
                                listaFichaTecnica.Add(new FichaTecnicaCadena
                                {
                                    IdFichaTecnicaCadena = lista_FichaTabajo.IdFichaTecnicaCadena,
                                    IdOrdenTrabajoInterno = lista_FichaTabajo.IdOrdenTrabajoInterno,
                                    IdParametroCadena = lista_FichaTabajo.IdParametroCadena,
                                    IdSubParametroCadena = lista_FichaTabajo.IdSubParametroCadena,
                                    IdComponente = lista_FichaTabajo.IdComponente,
                                    IdFichaTecnicaGeneral = lista_FichaTabajo.IdFichaTecnicaGeneral,
                                    IdTipoCadena = lista_FichaTabajo.IdTipoCadena,
                                    IdTipoEstructura = lista_FichaTabajo.IdTipoEstructura,
                                    IdOrdenTrabajoDetalle = lista_FichaTabajo.IdOrdenTrabajoDetalle,
                                    IdOrdenTrabajo = lista_FichaTabajo.IdOrdenTrabajo,
                                    IdVano = lista_FichaTabajo.IdVano,
                                    ConDefecto = lista_FichaTabajo.ConDefecto,
                                    FechaRegistro = lista_FichaTabajo.FechaRegistro,
                                    HoraRegistro = lista_FichaTabajo.HoraRegistro,
                                    Numerico = lista_FichaTabajo.Numerico,
                                    Lista = lista_FichaTabajo.Lista,
                                    Archivo = lista_FichaTabajo.Archivo,
                                    Texto = lista_FichaTabajo.Texto,
                                    Observaciones = lista_FichaTabajo.Observaciones
                                });
                            }
                            // Result is a List<FichaTecnicaCadena> with at least one element.
                            response = new Response { IsSuccess = true, Message = "OK", Result = listaFichaTecnica };
                        }
                    }
                    else if (criterioPar == 100)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 100 tests only IdOrdenTrabajoInterno and IdVano, the same
                        // filter as criterion 9, but returns only the first match. With no
                        // ordering, that record can be any one of those criterion 9 would list.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano).FirstOrDefault();
                        // A null here means the IdOrdenTrabajoInterno and IdVano pair has no
                        // stored records at all.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // Every other field of the returned record comes from whichever match
                            // was first, so callers should not assume a particular IdComponente or
                            // IdTipoCadena.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Result is one FichaTecnicaCadena even though criterion 9 would
                            // return the whole set.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 101)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 101 requires IdOrdenTrabajoInterno, IdVano and IdComponente to
                        // be equal, with no zero wildcard. So, unlike criterion 2, a stored
                        // IdComponente of 0 does not match a request for IdComponente 7.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano && f.IdComponente == parametro.IdComponente).FirstOrDefault();
                        // With the wildcard gone, a combination that criterion 2 would find
                        // through a stored zero yields the not-found response here.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                        }
                        else
                        {
                            // The copy is identical to the other single-record branches.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Result is a single FichaTecnicaCadena.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 102)
                    {
                        FichaTecnicaCadena fichaTecnicaCadena = new FichaTecnicaCadena();
                        // Criterion 102 requires IdOrdenTrabajoInterno, IdComponente,
                        // IdParametroCadena and IdVano to be equal. IdTipoCadena, IdTipoEstructura
                        // and IdSubParametroCadena accept the requested value or a stored 0. For
                        // example, a request with IdParametroCadena 9 and IdSubParametroCadena 3
                        // matches a stored record holding 9 and 0, but not one holding 0 and 3.
                        var listaFichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && (f.IdTipoCadena == parametro.IdTipoCadena || f.IdTipoCadena == 0) && (f.IdTipoEstructura == parametro.IdTipoEstructura || f.IdTipoEstructura == 0) && f.IdComponente == parametro.IdComponente && f.IdParametroCadena == parametro.IdParametroCadena && f.IdVano == parametro.IdVano && (f.IdSubParametroCadena == parametro.IdSubParametroCadena || f.IdSubParametroCadena == 0)).FirstOrDefault();
                        // Compared with criterion 3, IdParametroCadena is strict here and
                        // IdSubParametroCadena is added as a wildcard field, so the two criteria
                        // can differ on the same data.
                        if (listaFichaTabajoTemp == null)
                        {
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                        }
                        else
                        {
                            // When both an exact IdSubParametroCadena record and a zero one match,
                            // the copied IdSubParametroCadena tells the caller which kind was
                            // returned.
                            fichaTecnicaCadena = new FichaTecnicaCadena
                            {
                                IdFichaTecnicaCadena = listaFichaTabajoTemp.IdFichaTecnicaCadena,
                                IdOrdenTrabajoInterno = listaFichaTabajoTemp.IdOrdenTrabajoInterno,
                                IdParametroCadena = listaFichaTabajoTemp.IdParametroCadena,
                                IdSubParametroCadena = listaFichaTabajoTemp.IdSubParametroCadena,
                                IdComponente = listaFichaTabajoTemp.IdComponente,
                                IdFichaTecnicaGeneral = listaFichaTabajoTemp.IdFichaTecnicaGeneral,
                                IdTipoCadena = listaFichaTabajoTemp.IdTipoCadena,
                                IdTipoEstructura = listaFichaTabajoTemp.IdTipoEstructura,
                                IdOrdenTrabajoDetalle = listaFichaTabajoTemp.IdOrdenTrabajoDetalle,
                                IdOrdenTrabajo = listaFichaTabajoTemp.IdOrdenTrabajo,
                                IdVano = listaFichaTabajoTemp.IdVano,
                                ConDefecto = listaFichaTabajoTemp.ConDefecto,
                                FechaRegistro = listaFichaTabajoTemp.FechaRegistro,
                                HoraRegistro = listaFichaTabajoTemp.HoraRegistro,
                                Numerico = listaFichaTabajoTemp.Numerico,
                                Lista = listaFichaTabajoTemp.Lista,
                                Archivo = listaFichaTabajoTemp.Archivo,
                                Texto = listaFichaTabajoTemp.Texto,
                                Observaciones = listaFichaTabajoTemp.Observaciones
                            };
                            // Result is a single FichaTecnicaCadena.
                            response = new Response { IsSuccess = true, Message = "OK", Result = fichaTecnicaCadena };
                        }
                    }
                    else if (criterioPar == 9)
                    {
                        List<FichaTecnicaCadena> listaFichaTecnica = new List<FichaTecnicaCadena>();
                        // Criterion 9 returns every record with the requested
                        // IdOrdenTrabajoInterno and IdVano, whatever their IdComponente or type
                        // fields. The else-if chain tests distinct constants, so placing 9 after
                        // 102 does not change which branch runs.
                        var lista_FichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdVano == parametro.IdVano);
                        // The emptiness check follows the same pattern as the other list branches
                        // and also enumerates the result twice.
                        if (lista_FichaTabajoTemp == null || lista_FichaTabajoTemp.ToList().Count == 0)
                        {
                            // The not-found response is the same as criterion 5's, so a caller
                            // cannot tell from the response which list criterion failed.
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica de Cadenas", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica de Cadenas" } };
                        }
                        else
                        {
                            // All matching records are copied without further filtering.
                            foreach (var lista_FichaTabajo in lista_FichaTabajoTemp.ToList())
                            {
                                listaFichaTecnica.Add(new FichaTecnicaCadena
                                {
                                    IdFichaTecnicaCadena = lista_FichaTabajo.IdFichaTecnicaCadena,
                                    IdOrdenTrabajoInterno = lista_FichaTabajo.IdOrdenTrabajoInterno,
                                    IdParametroCadena = lista_FichaTabajo.IdParametroCadena,
                                    IdSubParametroCadena = lista_FichaTabajo.IdSubParametroCadena,
                                    IdComponente = lista_FichaTabajo.IdComponente,
                                    IdFichaTecnicaGeneral = lista_FichaTabajo.IdFichaTecnicaGeneral,
                                    IdTipoCadena = lista_FichaTabajo.IdTipoCadena,
                                    IdTipoEstructura = lista_FichaTabajo.IdTipoEstructura,
                                    IdOrdenTrabajoDetalle = lista_FichaTabajo.IdOrdenTrabajoDetalle,
                                    IdOrdenTrabajo = lista_FichaTabajo.IdOrdenTrabajo,
                                    IdVano = lista_FichaTabajo.IdVano,
                                    ConDefecto = lista_FichaTabajo.ConDefecto,
                                    FechaRegistro = lista_FichaTabajo.FechaRegistro,
                                    HoraRegistro = lista_FichaTabajo.HoraRegistro,
                                    Numerico = lista_FichaTabajo.Numerico,
                                    Lista = lista_FichaTabajo.Lista,
                                    Archivo = lista_FichaTabajo.Archivo,
                                    Texto = lista_FichaTabajo.Texto,
                                    Observaciones = lista_FichaTabajo.Observaciones
                                });
                            }
                            // Result is a List<FichaTecnicaCadena>.
                            response = new Response { IsSuccess = true, Message = "OK", Result = listaFichaTecnica };
                        }
                    }
                    else
                    {
                        List<FichaTecnicaCadena> listaFichaTecnica = new List<FichaTecnicaCadena>();
                        // Any criterioPar not handled above, such as 0, 1, 10 or a negative value,
                        // lands here. IdOrdenTrabajoInterno and IdTipoCadena must be equal, and
                        // IdVano is ignored, so records from every IdVano of that work order are
                        // returned.
                        var lista_FichaTabajoTemp = realm.All<FichaTecnicaCadenaRealm>().Where(f => f.IdOrdenTrabajoInterno == parametro.IdOrdenTrabajoInterno && f.IdTipoCadena == parametro.IdTipoCadena);
                        // A mistyped criterion therefore does not fail outright; it silently uses
                        // this broader filter.
                        if (lista_FichaTabajoTemp == null || lista_FichaTabajoTemp.ToList().Count == 0)
                        {
                            // This failure uses the shorter message text, as criteria 2, 101 and
                            // 102 do.
                            response = new Response { IsSuccess = false, Message = "No existe datos de la Ficha Tecnica", Result = 0, Error = new Errores { codMessage = 10, descMessage = "No existe datos de la Ficha Tecnica" } };
                        }
                        else
                        {
                            // The list can span several IdVano and IdComponente values, since
                            // neither is filtered.
                            foreach (var lista_FichaTabajo in lista_FichaTabajoTemp.ToList())
                            {
                                listaFichaTecnica.Add(new FichaTecnicaCadena
                                {
                                    IdFichaTecnicaCadena = lista_FichaTabajo.IdFichaTecnicaCadena,
                                    IdOrdenTrabajoInterno = lista_FichaTabajo.IdOrdenTrabajoInterno,
                                    IdParametroCadena = lista_FichaTabajo.IdParametroCadena,
                                    IdSubParametroCadena = lista_FichaTabajo.IdSubParametroCadena,
                                    IdComponente = lista_FichaTabajo.IdComponente,
                                    IdFichaTecnicaGeneral = lista_FichaTabajo.IdFichaTecnicaGeneral,
                                    IdTipoCadena = lista_FichaTabajo.IdTipoCadena,
                                    IdTipoEstructura = lista_FichaTabajo.IdTipoEstructura,
                                    IdOrdenTrabajoDetalle = lista_FichaTabajo.IdOrdenTrabajoDetalle,
                                    IdOrdenTrabajo = lista_FichaTabajo.IdOrdenTrabajo,
                                    IdVano = lista_FichaTabajo.IdVano,
                                    ConDefecto = lista_FichaTabajo.ConDefecto,
                                    FechaRegistro = lista_FichaTabajo.FechaRegistro,
                                    HoraRegistro = lista_FichaTabajo.HoraRegistro,
                                    Numerico = lista_FichaTabajo.Numerico,
                                    Lista = lista_FichaTabajo.Lista,
                                    Archivo = lista_FichaTabajo.Archivo,
                                    Texto = lista_FichaTabajo.Texto,
                                    Observaciones = lista_FichaTabajo.Observaciones
                                });
                            }
                            // Result is a List<FichaTecnicaCadena>, even for criterion values that
                            // were meant to return a single record.
                            response = new Response { IsSuccess = true, Message = "OK", Result = listaFichaTecnica };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception's message becomes the response message, while Error and Result
                // keep whatever Response sets by default. Because the realm was opened in a using
                // block, it is already disposed when this runs.
                response = new Response { IsSuccess = false, Message = ex.Message };
            }
            // Every branch and the catch reassign response, so the value created at the start of
            // the method is never the one returned.
            return response;
        }
    }
}
