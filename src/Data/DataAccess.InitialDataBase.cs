/*
 * Fills the local Realm database with fixed reference rows by building in-memory lists of model
 * objects with hard-coded ids and texts. Each finished list is handed to the matching Insert
 * helper of this class, and the three BUENO/REGULAR/MALO list items are written straight through a
 * Realm write transaction. All steps run one after another inside a single try block, so a later
 * step runs only if every earlier one returned without throwing. Rows that refer to others by id,
 * such as a technical sheet's IdComponente, are inserted after the rows they point at. The outcome
 * comes back as a Response whose IsSuccess tells the caller whether the whole sequence finished.
 */
using System;
using System.Collections.Generic;
using Realms;
using CylaNo.Models;

namespace CylaNo.Data
{
    public partial class DataAccess
    {
        /// <summary>
        /// Seeds the local database with fixed reference rows. The order of the Insert calls is
        /// regions, administrator, inspection types, components, technical sheets, chain types,
        /// structure types and list items. The method reports the outcome as a Response and never throws.
        /// </summary>
        public Response InitialDataBase()
        {
            // Wrapping the whole seed in one try lets the method report failure through a Response
            // instead of throwing; the first step that throws skips all steps after it.
            try
            {
                // Regions are collected first and passed together to InsertRegionales in one call,
                // rather than inserted one by one.
                List<RegionalRealm> listRegional = new List<RegionalRealm>();

                // Each region object is filled field by field and added to the list before the
                // variable is pointed at a fresh instance; the four regions take the fixed ids 1
                // to 4, each with a name and a two-letter sigla.
                RegionalRealm regional = new RegionalRealm();
                regional.IdRegional = 1;
                regional.Nombre = "BENI";
                regional.Sigla= "RB";
                listRegional.Add(regional);

                // A new RegionalRealm is needed before each block. Setting fields on the previous
                // instance instead would add the same object reference to the list twice, and both
                // entries would show the last values written, leaving duplicate rows under one id.
                // The same pattern holds for every list built in this method.
                regional = new RegionalRealm();
                regional.IdRegional = 2;
                regional.Nombre = "COCHABAMBA";
                regional.Sigla = "RC";
                listRegional.Add(regional);

                regional = new RegionalRealm();
                regional.IdRegional = 3;
                regional.Nombre = "LA PAZ";
                regional.Sigla = "LP";
                listRegional.Add(regional);

                regional = new RegionalRealm();
                regional.IdRegional = 4;
                regional.Nombre = "ORURO";
                regional.Sigla = "RO";
                listRegional.Add(regional);

                // The region list is complete at this point and goes to InsertRegionales as a
                // whole; an exception from it skips every later step and is caught below.
                InsertRegionales(listRegional);

                // The personnel list holds a single row, the administrator with IdPersonal 1.
                List<PersonalRealm> listPersonal = new List<PersonalRealm>();

                PersonalRealm personal = new PersonalRealm();
                personal.IdPersonal= 1;
                personal.Nombre = "ADMINISTRADOR";
                // IdRegional 0 matches none of the four region ids 1 to 4 seeded just above, so
                // this row is not tied to any of those regions through this field.
                personal.IdRegional = 0;
                listPersonal.Add(personal);


                // The administrator is inserted after the regions, so the region rows already
                // exist when this row is stored.
                InsertPersonales(listPersonal);


                // Inspection types are seeded as four rows with fixed ids.
                List<TipoInspeccionRealm> listTipoInspecciones = new List<TipoInspeccionRealm>();

                TipoInspeccionRealm tipoInspeccion = new TipoInspeccionRealm();
                // Inspection types take ids 1 to 4 in the order they are added. Any stored
                // reference to an inspection type by id resolves to the name paired with that id
                // here, so renumbering these rows changes what such references mean.
                tipoInspeccion.IdTipoInspeccion = 1;
                tipoInspeccion.Nombre = "INSPECCION NORMAL";
                listTipoInspecciones.Add(tipoInspeccion);


                tipoInspeccion = new TipoInspeccionRealm();
                tipoInspeccion.IdTipoInspeccion = 2;
                tipoInspeccion.Nombre = "INSPECCION PATRULLAJE";
                listTipoInspecciones.Add(tipoInspeccion);

                tipoInspeccion = new TipoInspeccionRealm();
                tipoInspeccion.IdTipoInspeccion = 3;
                tipoInspeccion.Nombre = "INSPECCION EXHAUSTIVA";
                listTipoInspecciones.Add(tipoInspeccion);

                tipoInspeccion = new TipoInspeccionRealm();
                tipoInspeccion.IdTipoInspeccion = 4;
                tipoInspeccion.Nombre = "MANTENIMIENTO";
                listTipoInspecciones.Add(tipoInspeccion);

                // All four inspection types go to InsertTipoInspecciones in one call, after the
                // personnel step has returned.
                InsertTipoInspecciones(listTipoInspecciones);


                

                List<LineaRealm> listLineas = new List<LineaRealm>();

                LineaRealm linea = new LineaRealm();
                linea.IdLinea = 283;
                linea.Nombre = "1A1V1";
                linea.Matricula = "AROCAGUA - VALLE HERMOSO 1";
                linea.IdRegional = 2;
                linea.Sigla = "ARU-VHE1";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 79942;
                linea.Nombre = "1A1V2";
                linea.Matricula = "AROCAGUA - VALLE HERMOSO 2";
                linea.IdRegional = 2;
                linea.Sigla = "ARU-VHE2";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 300;
                linea.Nombre = "1A1V3";
                linea.Matricula = "CORANI - AROCAGUA";
                linea.IdRegional = 3;
                linea.Sigla = "COR-ARO";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 301;
                linea.Nombre = "1A1V4";
                linea.Matricula = "CARRASCO - SANTIVAÑEZ";
                linea.IdRegional = 4;
                linea.Sigla = "CAR-SAN";
                listLineas.Add(linea);


                linea = new LineaRealm();
                linea.IdLinea = 302;
                linea.Nombre = "1M1J1";
                linea.Matricula = "MIGUELITO - SAN JOSE";
                linea.IdRegional = 4;
                linea.Sigla = "MIG-SJO";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 303;
                linea.Nombre = "1P1Q1";
                linea.Matricula = "PARACAYA - QOLLPANA";
                linea.IdRegional = 4;
                linea.Sigla = "PAR-QOL";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 304;
                linea.Nombre = "1B1A1";
                linea.Matricula = "SACABA - AROCAGUA";
                linea.IdRegional = 4;
                linea.Sigla = "SAC-ARO";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 305;
                linea.Nombre = "1B1P1";
                linea.Matricula = "SACABA - PARACAYA";
                linea.IdRegional = 4;
                linea.Sigla = "SAC-PAR";
                listLineas.Add(linea);

                linea = new LineaRealm();
                linea.IdLinea = 306;
                linea.Nombre = "1S1C1";
                linea.Matricula = "SANTA ISABEL - CORANI";
                linea.IdRegional = 4;
                linea.Sigla = "SAN-COR";
                listLineas.Add(linea);

                List<VanoRealm> listVanos = new List<VanoRealm>();

                VanoRealm vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 001";
                vano.IdLinea = 283;
                vano.Longitud = "267.90";
                vano.Orden = 1;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "SIMPLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HATECA";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,3722027";
                vano.Longitude = "-66,1437962";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 002";
                vano.IdLinea = 283;
                vano.Longitud = "356.10";
                vano.Orden = 2;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "SIMPLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HATECA";
                vano.NroCadenas = 6;
                vano.Latitude = "-17,371743";
                vano.Longitude = "-66,143938";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 003";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 3;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "SIMPLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HATECA";
                vano.NroCadenas = 9;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 004";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 4;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HATECA";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 005";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 5;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 006";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 6;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 6;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 007";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 7;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 6;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 008";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 8;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 9;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 009";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 9;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 9;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 010";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 10;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 9;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V1 011";
                vano.IdLinea = 283;
                vano.Longitud = "341.70";
                vano.Orden = 11;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V2 001";
                vano.IdLinea = 79942;
                vano.Longitud = "341.70";
                vano.Orden = 1;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V2 002";
                vano.IdLinea = 79942;
                vano.Longitud = "341.70";
                vano.Orden = 2;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 6;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V2 003";
                vano.IdLinea = 79942;
                vano.Longitud = "341.70";
                vano.Orden = 3;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 9;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V3 001";
                vano.IdLinea = 300;
                vano.Longitud = "341.70";
                vano.Orden = 1;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 3;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                vano = new VanoRealm();
                vano.IdVano = 0;
                vano.Matricula = "1A1V3 002";
                vano.IdLinea = 300;
                vano.Longitud = "341.70";
                vano.Orden = 2;
                vano.CoordenadasS = "17 22.863";
                vano.CoordenadasW = "66 06.893";
                vano.TipoTerna = "DOBLE TERNA";
                vano.TipoEstructura = "RECTICULADA";
                vano.ModeloEstructura = "HTMK";
                vano.NroCadenas = 6;
                vano.Latitude = "-17,370898";
                vano.Longitude = "-66,146181";
                vano.Altitude = "2667,60009765625";
                listVanos.Add(vano);

                List<OrdenTrabajoRealm> listOrdenTrabajo = new List<OrdenTrabajoRealm>();

                OrdenTrabajoRealm orden = new OrdenTrabajoRealm();
                orden.IdOrdenTrabajoInterno= 0;
                orden.IdOrdenTrabajoDetalle = 1;
                orden.IdOrdenTrabajo = 100;
                orden.IdTipoInspeccion = 1;
                orden.IdLinea = 283;
                orden.IdPersonal = 1;
                orden.FechaInicio = "01/10/2019";
                orden.FechaFin = "15/10/2019";
                orden.NumOrdenTrabajo = "OT-RC-LIN-14";
                listOrdenTrabajo.Add(orden);



                // Components get the fixed ids 1 to 6. The technical sheets built next point at
                // them through IdComponente, so these components are already stored by the time
                // the sheets that reference them are inserted.
                List<ComponenteRealm> listComponente = new List<ComponenteRealm>();

                ComponenteRealm componente = new ComponenteRealm();
                // Each id from 1 to 6 is used by at least one technical sheet below, so removing
                // or renumbering a component here leaves sheets pointing at an id with no matching
                // row.
                componente.IdComponente = 1;
                componente.Descripcion = "CABLE DE GUARDA";
                listComponente.Add(componente);

                componente = new ComponenteRealm();
                componente.IdComponente = 2;
                componente.Descripcion = "CADENA DE AISLADORES";
                listComponente.Add(componente);

                componente = new ComponenteRealm();
                componente.IdComponente = 3;
                componente.Descripcion = "CONDUCTOR";
                listComponente.Add(componente);

                componente = new ComponenteRealm();
                componente.IdComponente = 4;
                componente.Descripcion = "ESTRUCTURA";
                listComponente.Add(componente);

                componente = new ComponenteRealm();
                componente.IdComponente = 5;
                componente.Descripcion = "PUESTA A TIERRA";
                listComponente.Add(componente);

                componente = new ComponenteRealm();
                componente.IdComponente = 6;
                componente.Descripcion = "TERRENO";
                listComponente.Add(componente);

                // The components are inserted before the technical sheet list is even built, which
                // keeps every IdComponente value used below backed by a stored row.
                InsertComponentes(listComponente);


                // Technical sheets link each component to one or more sheet definitions.
                List<FichaTecnicaGeneralRealm> listFichaGeneral = new List<FichaTecnicaGeneralRealm>();

                FichaTecnicaGeneralRealm ficha = new FichaTecnicaGeneralRealm();
                // Sheet ids are fixed, non-consecutive numbers from 2 up to 419 rather than a
                // running counter, so each row must keep exactly the id written here. There are 17
                // sheets in all, grouped by component.
                ficha.IdFichaTecnicaGeneral = 2;
                ficha.IdComponente = 1;
                ficha.NombreFichaTecnica = "CABLE DE GUARDA";
                ficha.SiglaFichaTecnica = "G";
                listFichaGeneral.Add(ficha);

                // For each component, an inspection sheet is followed by a second sheet for the
                // same IdComponente whose name starts with MANT. Here sheets 2 and 396 both belong
                // to component 1 and share sigla G.
                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 396;
                ficha.IdComponente = 1;
                ficha.NombreFichaTecnica = "MANT CABLE GUARDA";
                ficha.SiglaFichaTecnica = "G";
                listFichaGeneral.Add(ficha);

                // Sheets 3 and 376, the two sheets for component 2, never set SiglaFichaTecnica.
                // Both keep whatever default the model class gives that property, unlike the other
                // sheets, which carry a single letter.
                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 3;
                ficha.IdComponente = 2;
                ficha.NombreFichaTecnica = "CADENAS";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 376;
                ficha.IdComponente = 2;
                ficha.NombreFichaTecnica = "MANT CADENAS";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 4;
                ficha.IdComponente = 3;
                ficha.NombreFichaTecnica = "CONDUCTOR";
                ficha.SiglaFichaTecnica = "C";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 385;
                ficha.IdComponente = 3;
                ficha.NombreFichaTecnica = "MANT CONDUCTOR";
                ficha.SiglaFichaTecnica = "C";
                listFichaGeneral.Add(ficha);

                // Component 4 carries seven sheets, all with sigla E. Sheet 286 (CONCRETO) has no
                // MANT partner, while 287/419 (MADERA), 370/384 (METALICA) and 272/374
                // (RETICULADA) come in pairs.
                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 286;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "ESTRUCTURA CONCRETO";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 287;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "ESTRUCTURA MADERA";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 419;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "MANT ESTRUCT MADERA";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 370;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "ESTRUCT METALICA";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 384;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "MANT EST METALICA";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 272;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "ESTRUCTURA RET";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 374;
                ficha.IdComponente = 4;
                ficha.NombreFichaTecnica = "MANT ESTRUCTURA RETICULADA";
                ficha.SiglaFichaTecnica = "E";
                listFichaGeneral.Add(ficha);

                // Components 5 and 6 each have one inspection sheet and one MANT sheet: 292/378
                // with sigla P and 293/377 with sigla T.
                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 292;
                ficha.IdComponente = 5;
                ficha.NombreFichaTecnica = "PUESTA A TIERRA";
                ficha.SiglaFichaTecnica = "P";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 378;
                ficha.IdComponente = 5;
                ficha.NombreFichaTecnica = "MANT P.TIERRA";
                ficha.SiglaFichaTecnica = "P";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 293;
                ficha.IdComponente = 6;
                ficha.NombreFichaTecnica = "TERRENO";
                ficha.SiglaFichaTecnica = "T";
                listFichaGeneral.Add(ficha);

                ficha = new FichaTecnicaGeneralRealm();
                ficha.IdFichaTecnicaGeneral = 377;
                ficha.IdComponente = 6;
                ficha.NombreFichaTecnica = "MANT TERRENO";
                ficha.SiglaFichaTecnica = "T";
                listFichaGeneral.Add(ficha);

                // All 17 sheets are handed to InsertFichasTecnicasGeneral together, after their
                // components are already stored.
                InsertFichasTecnicasGeneral(listFichaGeneral);

                // Chain types come in three groups keyed by NroCadenas, and each group holds
                // exactly as many rows as its NroCadenas value: three rows with 3, six with 6 and
                // nine with 9, eighteen in total.
                List<TipoCadenaRealm> listTipoCadena = new List<TipoCadenaRealm>();

                TipoCadenaRealm tipoCadena = new TipoCadenaRealm();
                // Every chain type is created with IdTipoCadena 0, so this list gives the rows no
                // distinct id. They differ only by Descripcion, NroCadenas and SiglaTipoCadena.
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA FASE A";
                // The first group, NroCadenas 3, has one row for each of phases A, B and C, with
                // siglas AA, AB and AC.
                tipoCadena.NroCadenas = 3;
                tipoCadena.SiglaTipoCadena = "AA";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA FASE B";
                tipoCadena.NroCadenas = 3;
                tipoCadena.SiglaTipoCadena = "AB";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA FASE C";
                tipoCadena.NroCadenas = 3;
                tipoCadena.SiglaTipoCadena = "AC";
                listTipoCadena.Add(tipoCadena);


                // The NroCadenas 6 group reuses siglas AA, AB and AC for its AD rows and adds AD,
                // AE and AF for its AT rows. Filtering this list by NroCadenas 6 therefore yields
                // six rows with six distinct siglas.
                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE A";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AA";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE B";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AB";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE C";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AC";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE A";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AD";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE B";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AE";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE C";
                tipoCadena.NroCadenas = 6;
                tipoCadena.SiglaTipoCadena = "AF";
                listTipoCadena.Add(tipoCadena);

                // The NroCadenas 9 group starts here. Its first six rows copy both Descripcion and
                // SiglaTipoCadena of the 6 group exactly, so a row differs from its twin only by
                // NroCadenas. For example, CADENA AD FASE A with sigla AA exists once with 6 and
                // once with 9, and sigla AA also appears a third time in the 3 group.
                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE A";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AA";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE B";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AB";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AD FASE C";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AC";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE A";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AD";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE B";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AE";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA AT FASE C";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "AF";
                listTipoCadena.Add(tipoCadena);


                // The CM rows exist only in the 9 group and use siglas A1 to A3. Filtering by
                // NroCadenas 9 therefore gives nine distinct siglas: AA to AF plus A1 to A3.
                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA CM FASE A";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "A1";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA CM FASE B";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "A2";
                listTipoCadena.Add(tipoCadena);


                tipoCadena = new TipoCadenaRealm();
                tipoCadena.IdTipoCadena = 0;
                tipoCadena.Descripcion = "CADENA CM FASE C";
                tipoCadena.NroCadenas = 9;
                tipoCadena.SiglaTipoCadena = "A3";
                listTipoCadena.Add(tipoCadena);

                // All eighteen chain types go to InsertTipoCadenas in one call, each still
                // carrying IdTipoCadena 0 from this list.
                InsertTipoCadenas(listTipoCadena);

                // Structure types are four material rows: HORMIGON, MADERA, METALICA and
                // RETICULADA.
                List<TipoEstructuraRealm> listTipoEstructura = new List<TipoEstructuraRealm>();

                TipoEstructuraRealm tipoEstructura = new TipoEstructuraRealm();

                // As with the chain types, every structure type starts with IdTipoEstructura 0, so
                // the four rows differ here only by Descripcion.
                tipoEstructura.IdTipoEstructura= 0;
                tipoEstructura.Descripcion = "HORMIGON";
                listTipoEstructura.Add(tipoEstructura);

                tipoEstructura = new TipoEstructuraRealm();
                tipoEstructura.IdTipoEstructura = 0;
                tipoEstructura.Descripcion = "MADERA";
                listTipoEstructura.Add(tipoEstructura);

                tipoEstructura = new TipoEstructuraRealm();
                tipoEstructura.IdTipoEstructura = 0;
                tipoEstructura.Descripcion = "METALICA";
                listTipoEstructura.Add(tipoEstructura);

                tipoEstructura = new TipoEstructuraRealm();
                tipoEstructura.IdTipoEstructura = 0;
                tipoEstructura.Descripcion = "RETICULADA";
                listTipoEstructura.Add(tipoEstructura);

                // The structure types are the last list sent to an Insert helper; the list items
                // that follow are written directly instead.
                InsertTipoEstructuras(listTipoEstructura);

                // Items de las listas de valores; update porque ResetDB no borra ListaRealm
                using (var _realm = Realm.GetInstance(Conexion.miConexion))
                {
                    // GetInstance opens the database from Conexion.miConexion, and the using block
                    // disposes that instance when the block ends. Write wraps the three Adds in
                    // one transaction that commits when the lambda returns, or rolls back all
                    // three if any of them throws.
                    _realm.Write(() =>
                    {
                        // With update: true, Realm replaces an existing object that has the same
                        // primary key instead of throwing. An existing item with IdLista 1, 2 or 3
                        // gets its Descripcion overwritten, so running this method twice still
                        // leaves exactly these three ids.
                        _realm.Add(new ListaRealm { IdLista = 1, Descripcion = "BUENO" }, update: true);
                        _realm.Add(new ListaRealm { IdLista = 2, Descripcion = "REGULAR" }, update: true);
                        _realm.Add(new ListaRealm { IdLista = 3, Descripcion = "MALO" }, update: true);
                    });
                }

                List<ParametroCadenaRealm> listParametroCadena = new List<ParametroCadenaRealm>();

                ParametroCadenaRealm parametro= new ParametroCadenaRealm();

                //CABLE DE GUARDA
                //PARAMETROS CADENA
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 2;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "HEBRAS ROTAS O DAÑADAS";
                parametro.Orden = 1;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 3;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION DE PREFORMES";
                parametro.Orden = 2;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 4;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION DE BOYAS";
                parametro.Orden = 3;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION DE CUELLO MUERTO";
                parametro.Orden =4;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 6;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "DISTANCIA ENTRE CABLE GUARDA Y CONDUCTOR";
                parametro.Orden = 5;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 7;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "OBJETOS EXTRAÑOS";
                parametro.Orden = 6;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 8;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION DE AMORTIGUADOR";
                parametro.Orden = 7;
                parametro.Tipo = "";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 9;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION FERRETERIA CGUARDA";
                parametro.Orden = 8;
                parametro.Tipo = "";
                listParametroCadena.Add(parametro);

                //TIPO INSPECCION
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5831;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "TIPO DE INSPECCION";
                parametro.Orden = 9;
                parametro.Tipo = "";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 6875;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION FIBRA OPTICA";
                parametro.Orden = 10;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 7948;
                parametro.IdFichaTecnicaGeneral = 2;
                parametro.Descripcion = "CONDICION ";
                parametro.Orden = 11;
                parametro.Tipo = "ARCHIVO";
                listParametroCadena.Add(parametro);


                //-------- FICHA 396 MANTENIMIENTO 

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 2;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "HEBRAS ROTAS O DAÑADAS";
                parametro.Orden = 1;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 3;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION DE PREFORMES";
                parametro.Orden = 2;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 4;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION DE BOYAS";
                parametro.Orden = 3;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION DE CUELLO MUERTO";
                parametro.Orden = 4;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 6;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "DISTANCIA ENTRE CABLE GUARDA Y CONDUCTOR";
                parametro.Orden = 5;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 7;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "OBJETOS EXTRAÑOS";
                parametro.Orden = 6;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 8;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION DE AMORTIGUADOR";
                parametro.Orden = 7;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 9;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION FERRETERIA CGUARDA";
                parametro.Orden = 8;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                //TIPO INSPECCION
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5831;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "TIPO DE INSPECCION";
                parametro.Orden = 9;
                parametro.Tipo = "TEXTO";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 6875;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION FIBRA OPTICA";
                parametro.Orden = 10;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 7948;
                parametro.IdFichaTecnicaGeneral = 396;
                parametro.Descripcion = "CONDICION ";
                parametro.Orden = 11;
                parametro.Tipo = "ARCHIVO";
                listParametroCadena.Add(parametro);


                //CADENA DE AISLADORES
                //PARAMETROS CADENA
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 11;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "AISLADORES";
                parametro.Orden = 1;
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 12;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "APLOMADO CADENA";
                parametro.Orden = 2;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 13;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "FERRETERIA";
                parametro.Orden = 3;
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 14;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "CONDICION DE LA CADENA";
                parametro.Orden = 4;
                parametro.Tipo = "ARCHIVO";
                listParametroCadena.Add(parametro);

                //TIPO INSPECCION
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5830;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "TIPO DE INSPECCION";
                parametro.Orden = 5;
                parametro.Tipo = "TEXTO";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 8308;
                parametro.IdFichaTecnicaGeneral = 3;
                parametro.Descripcion = "PERSONAL";
                parametro.Orden = 6;
                parametro.Tipo = "TEXTO";
                listParametroCadena.Add(parametro);


                //----- CADENA DE AISLADORES MANTENIMIENTO 

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 11;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "AISLADORES";
                parametro.Orden = 1;
                parametro.Tipo = "NUMERICO";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 12;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "APLOMADO CADENA";
                parametro.Orden = 2;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 13;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "FERRETERIA";
                parametro.Orden = 3;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 14;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "CONDICION DE LA CADENA";
                parametro.Orden = 4;
                parametro.Tipo = "ARCHIVO";
                listParametroCadena.Add(parametro);

                //TIPO INSPECCION
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5830;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "TIPO DE INSPECCION";
                parametro.Orden = 5;
                parametro.Tipo = "TEXTO";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 8308;
                parametro.IdFichaTecnicaGeneral = 376;
                parametro.Descripcion = "PERSONAL";
                parametro.Orden = 6;
                parametro.Tipo = "TEXTO";
                listParametroCadena.Add(parametro);

                //CONDUCTOR
                //PARAMETROS CONDUCTOR
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5405;
                parametro.IdFichaTecnicaGeneral = 4;
                parametro.Descripcion = "CONDICION CONDUCTOR";
                parametro.Orden = 1;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5406;
                parametro.IdFichaTecnicaGeneral = 4;
                parametro.Descripcion = "CONDICION DE PREFORMES";
                parametro.Orden = 2;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5407;
                parametro.IdFichaTecnicaGeneral = 4;
                parametro.Descripcion = "CONDICION CUELLO MUERTO";
                parametro.Orden = 3;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5408;
                parametro.IdFichaTecnicaGeneral = 4;
                parametro.Descripcion = "PARALELISMO ENTRE FASES";
                parametro.Orden = 4;
                parametro.Tipo = "ARCHIVO";
                listParametroCadena.Add(parametro);

                //ESTRUCTURA CONCRETO
                //PARAMETROS ESTRUCTURA
                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5601;
                parametro.IdFichaTecnicaGeneral = 286;
                parametro.Descripcion = "CONDICION ESTRUCTURA";
                parametro.Orden = 1;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5602;
                parametro.IdFichaTecnicaGeneral = 286;
                parametro.Descripcion = "TIRANTES";
                parametro.Orden = 2;
                parametro.Tipo = "NUMERICO";
                listParametroCadena.Add(parametro);

                parametro = new ParametroCadenaRealm();
                parametro.IdParametroCadena = 5603;
                parametro.IdFichaTecnicaGeneral = 286;
                parametro.Descripcion = "PERNOS TUERCAS ESCALINES";
                parametro.Orden = 3;
                parametro.Tipo = "LISTA";
                listParametroCadena.Add(parametro);

                List<SubParametroCadenaRealm> listSubParametroCadena = new List<SubParametroCadenaRealm>();

                SubParametroCadenaRealm subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 6;
                subParametro.IdParametroCadena = 11;
                subParametro.Descripcion = "AISLADORES ROTOS";
                subParametro.Orden = 1;
                subParametro.Tipo = "NUMERICO";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 7;
                subParametro.IdParametroCadena = 11;
                subParametro.Descripcion = "AISLADORES QUEMADOS";
                subParametro.Orden = 2;
                subParametro.Tipo = "NUMERICO";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 8;
                subParametro.IdParametroCadena = 11;
                subParametro.Descripcion = "AISLADORES POLUCIONADOS";
                subParametro.Orden = 3;
                subParametro.Tipo = "NUMERICO";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 9;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "PRESENCIA DE CHAVETA";
                subParametro.Orden = 1;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 10;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "TUERCAS Y PASADORES";
                subParametro.Orden = 2;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 11;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "GRAMPA SUSPENCION/TENSION";
                subParametro.Orden = 3;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 12;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "DESGASTE GRILLETE";
                subParametro.Orden = 4;
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 13;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "DESGASTE ANILLO BOLA";
                subParametro.Orden = 5;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 14;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "POSICION DEL GRILLETE";
                subParametro.Orden = 6;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 15;
                subParametro.IdParametroCadena = 13;
                subParametro.Descripcion = "FERRETERIA CONTRAPESOS";
                subParametro.Orden = 7;
                subParametro.Tipo = "LISTA";
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 4998;
                subParametro.IdParametroCadena = 5830;
                subParametro.Descripcion = "INSPECCION DESDE VEHICULO";
                subParametro.Orden = 1;
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 4999;
                subParametro.IdParametroCadena = 5830;
                subParametro.Descripcion = "INSPECCION SUBIENDO A LA ESTRUCTURA";
                subParametro.Orden = 2;
                listSubParametroCadena.Add(subParametro);

                subParametro = new SubParametroCadenaRealm();
                subParametro.IdSubParametroCadena = 5000;
                subParametro.IdParametroCadena = 5830;
                subParametro.Descripcion = "INSPECCION SIN SUBIR A LA ESTRUCTURA";
                subParametro.Orden = 3;
                listSubParametroCadena.Add(subParametro);



                // Reaching this return means every Insert helper and the list-item transaction
                // returned without throwing. Message and Result carry the same text, so a caller
                // may read either one.
                return new Response
                {
                    IsSuccess = true,
                    Message = "Base Datos Reseteada con éxito",
                    Result = "Base Datos Reseteada con éxito"
                };
            
            }
            catch (Exception ex)
            {
                // Any exception from a helper, from Realm.GetInstance or from the write
                // transaction ends up here. The failure Response carries only the exception's
                // Message, leaves Result unset and drops the stack trace. This method does not
                // remove rows written by steps that finished before the exception, so a failed run
                // can leave part of the reference data in place.
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
    }
}
