/*
 * Drives the inspection flow through the Phone screen and checks both the rendered page text and
 * the stored FichaTecnicaCadena records. The constructor seeds lines, vanos, orders and parameters
 * before each test. Each test then calls Start and taps through Procesar OT, a vano, its
 * components, a sheet and a parameter. The helpers chain: Componentes ends on the components page,
 * Abrir must begin there, and GuardarTrasSubParametro must begin on a sheet's parameter list that
 * contains EMPALMES. Dispose clears the CYLANO_CAMERA variable that the photo test sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CylaNo.Models;
using Phone;
using Xunit;

namespace CylaNo.Tests
{
    /// <summary>The inspection of the chosen work orders: Procesar OT down to the values, and Componentes observados.</summary>
    public class InspeccionTests : AppTest
    {
        public InspeccionTests()
        {
            // Both lines belong to regional 2, the same regional as the DatoInicial row, so orders
            // on either line can be listed.
            Data.InsertLinea(new LineaRealm { IdLinea = 10, Nombre = "CARRASCO", Matricula = "L-10", IdRegional = 2, Sigla = "CAR" });
            Data.InsertLinea(new LineaRealm { IdLinea = 20, Nombre = "SANTIVAÑEZ", Matricula = "L-20", IdRegional = 2, Sigla = "SAN" });
            Data.InsertVano(new VanoRealm { IdVano = 1, Matricula = "V-101", IdLinea = 10, NroCadenas = 3, TipoTerna = "SIMPLE", TipoEstructura = "HORMIGON" });
            Data.InsertVano(new VanoRealm { IdVano = 2, Matricula = "V-102", IdLinea = 10, NroCadenas = 3 });
            Data.InsertVano(new VanoRealm { IdVano = 3, Matricula = "V-201", IdLinea = 20, NroCadenas = 3 });
            Orden(7, "OT-RC-LIN-10", 10);
            Orden(8, "OT-RC-LIN-11", 10);
            Orden(9, "OT-RC-LIN-20", 20);
            // Sheet 2 (CABLE DE GUARDA) gets one parameter of each type; parameter 5 has a sub-parameter.
            Parametro(1, 2, "HEBRAS ROTAS", "NUMERICO");
            Parametro(2, 2, "ESTADO GENERAL", "LISTA");
            Parametro(3, 2, "COMENTARIO", "TEXTO");
            Parametro(4, 2, "FOTO", "ARCHIVO");
            // EMPALMES has an empty Tipo and owns sub-parameter 1; the tests reach the Sub
            // Parametros page through it.
            Parametro(5, 2, "EMPALMES", "");
            Data.InsertSubParametroCadena(new SubParametroCadenaRealm { IdSubParametroCadena = 1, IdParametroCadena = 5, Descripcion = "EMPALMES FLOJOS", Tipo = "TEXTO", Orden = 1 });
            // These parameters sit on sheets 3 and 286, which the tests reach through CADENAS and
            // ESTRUCTURA CONCRETO.
            Parametro(6, 3, "AISLADORES ROTOS", "NUMERICO");
            Parametro(7, 286, "FISURAS", "NUMERICO");
            Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = false });
        }

        /// <summary>
        /// Clearing CYLANO_CAMERA keeps a photo path set by one test from reaching the next test
        /// run in the same process.
        /// </summary>
        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("CYLANO_CAMERA", null);
            base.Dispose();
        }

        /// <summary>
        /// Every order gets detail 1, inspection type 1, person 1 and the same December dates; only
        /// the id, number and line differ.
        /// </summary>
        void Orden(int id, string num, int linea) => Data.InsertOrdenTrabajo(new OrdenTrabajoRealm { IdOrdenTrabajo = id, IdOrdenTrabajoDetalle = 1, IdTipoInspeccion = 1, IdLinea = linea, IdPersonal = 1, FechaInicio = "01/12/2026", FechaFin = "31/12/2026", NumOrdenTrabajo = num });

        /// <summary>
        /// Orden takes the id's value, so the parameters keep their seeded order.
        /// </summary>
        void Parametro(int id, int ficha, string descripcion, string tipo) => Data.InsertParametroCadena(new ParametroCadenaRealm { IdParametroCadena = id, IdFichaTecnicaGeneral = ficha, Descripcion = descripcion, Tipo = tipo, Orden = id });

        /// <summary>
        /// Blocks on the task, and turns any result that is not a List&lt;FichaTecnicaCadena&gt;
        /// into an empty list, so assertions see no records rather than a null.
        /// </summary>
        List<FichaTecnicaCadena> Fichas() => Data.GetFichasTecnicasCadena().Result as List<FichaTecnicaCadena> ?? new List<FichaTecnicaCadena>();

        static void Answer(string dialog, string button)
        {
            // Checks that the expected dialog is showing before answering it, so a wrong or
            // missing dialog fails here and not at a later tap.
            Assert.Contains(dialog, Screen.Dialog);
            Screen.Answer(button);
        }

        /// <summary>Checks the orders and taps Procesar OT.</summary>
        static void Procesar(params string[] ordenes)
        {
            // Finds the index of the row holding "#OT: " plus the number and sets the element
            // right after it to "on", which is that order's check box.
            foreach (var num in ordenes) Screen.Set(Screen.Number("#OT: " + num, "row") + 1, "on");
            Screen.Tap("Procesar OT");
        }

        /// <summary>From the start, OT-RC-LIN-10 alone, vano V-101 with a defect: ComponentesPage.</summary>
        void Componentes()
        {
            Start();
            Procesar("OT-RC-LIN-10");
            Screen.Tap("V-101");
            // Answering SI to the node-defect question opens the components page; NO would store a
            // record and return to the list.
            Answer("defecto en el Nodo", "SI");
        }

        /// <summary>On from ComponentesPage: a component with a defect, one of its sheets, then one parameter.</summary>
        static void Abrir(string componente, string ficha, string parametro = null)
        {
            Screen.Tap(componente);
            Answer("defecto en el Componente", "SI");
            Screen.Tap(ficha);
            // With no parameter, the helper stops on the sheet's parameter list.
            if (parametro != null) Screen.Tap(parametro);
        }

        /// <summary>On from the parameters: a sub-parameter opened and left, the parameter's page with a value, CONDUCTOR opened from it, back and Guardar.</summary>
        static void GuardarTrasSubParametro(string parametro, string campo, string valor)
        {
            // Opens and leaves sub-parameter EMPALMES FLOJOS, then saves another parameter after a
            // detour through CONDUCTOR. This lets the callers check that the saved record does not
            // inherit the sub-parameter that was opened earlier.
            Screen.Tap("EMPALMES");
            Screen.Tap("EMPALMES FLOJOS");
            Screen.Back();
            Screen.Back();
            Screen.Tap(parametro);
            Screen.Set(campo, valor);
            Screen.Set("Observaciones", "otra vez");
            Screen.Tap("Ir a Componentes");
            Screen.Tap("CONDUCTOR");
            Answer("defecto en el Componente", "SI");
            Screen.Back();
            Screen.Back();
            Screen.Tap("Guardar");
        }

        [Fact]
        public void ProcesarOTNeedsACheckedOrderAndOpensTheVanosOfItsLine()
        {
            // With nothing checked, Procesar OT only shows a message, and the page stays on
            // Telvarex.
            Start();
            Screen.Tap("Procesar OT");
            Answer("Debe Seleccionar por lo menos un registro de las OTs.", "Aceptar");
            Assert.StartsWith("== Telvarex ==", Text);
            Procesar("OT-RC-LIN-10");
            Assert.StartsWith("== Ubicar Vano ==", Text);
            Assert.Contains("row \"V-101 · Terna: SIMPLE · Estructura: HORMIGON\"", Text);
            Assert.Contains("V-102", Text);
            Assert.DoesNotContain("V-201", Text);
            // Only the checked order is kept in the global list used by the later pages.
            Assert.Equal("OT-RC-LIN-10", App.globalListOrdenTrabajo.Single().NumOrdenTrabajo);
        }

        [Fact]
        public void VanoSearchesByMatriculaAndNoDefectRecordsNOForEachChosenOrder()
        {
            Start();
            Procesar("OT-RC-LIN-10", "OT-RC-LIN-11");
            // Searching "102" matches part of the matricula and filters V-101 out.
            Screen.Set("Buscar Vano...", "102");
            Assert.DoesNotContain("V-101", Text);
            Screen.Tap("V-102");
            Answer("defecto en el Nodo", "NO");
            Assert.StartsWith("== Telvarex ==", Text);
            // Answering NO stores one record per chosen order (7 and 8), each on vano 2 with
            // component 0.
            Assert.Equal(new[] { (7, "NO"), (8, "NO") }, Fichas().Select(f => (f.IdOrdenTrabajo, f.ConDefecto)));
            Assert.All(Fichas(), f => Assert.Equal((2, 0), (f.IdVano, f.IdComponente)));

            // A second pass in the same run shows the components page still starts with every
            // component PENDIENTE.
            Procesar("OT-RC-LIN-10");
            Screen.Tap("V-101");
            Answer("defecto en el Nodo", "SI");
            Assert.StartsWith("== Tipos de Componentes ==", Text);
            Assert.Contains("row \"CABLE DE GUARDA · PENDIENTE\"", Text);
        }

        [Fact]
        public void ComponenteWithoutDefectShowsRevisadoAndVolverReturnsToTheList()
        {
            Componentes();
            Screen.Tap("CONDUCTOR");
            Answer("defecto en el Componente", "NO");
            Assert.Contains("row \"CONDUCTOR · REVISADO\"", Text);
            // CONDUCTOR is stored as component 3 on vano 1 with ConDefecto NO, and the row turns
            // REVISADO.
            Assert.Equal((3, 1, "NO"), Fichas().Select(f => (f.IdComponente, f.IdVano, f.ConDefecto)).Single());
            Screen.Tap("Volver");
            Assert.StartsWith("== Telvarex ==", Text);
        }

        [Fact]
        public void RevisarTodosMarksEveryComponentRevisadoWithoutDefect()
        {
            Componentes();
            // A component first recorded with a defect, then left.
            Screen.Tap("CONDUCTOR");
            Answer("defecto en el Componente", "SI");
            Screen.Back();
            // A recorded value keeps its sheet.
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "HEBRAS ROTAS");
            Screen.Set("Cantidad", "3");
            Screen.Set("Observaciones", "hebras cortadas");
            Screen.Tap("Guardar");
            Screen.Tap("Ir a Componentes");
            Screen.Tap("Revisar Todos");
            Answer("marcar todos los componentes como Revisado o sin observaciones", "SI");
            var filas = Text.Split('\n').Where(l => l.Contains("row")).ToList();
            // All six component rows turn REVISADO, and records for components 1 to 6 all hold NO.
            // The HEBRAS ROTAS value "3" and its sheet 2 survive the overwrite.
            Assert.Equal(6, filas.Count);
            Assert.All(filas, l => Assert.Contains("· REVISADO", l));
            Assert.All(Fichas(), f => Assert.Equal("NO", f.ConDefecto));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Fichas().Select(f => f.IdComponente).Distinct().OrderBy(c => c));
            Assert.Equal(("3", 2), Fichas().Where(f => f.IdParametroCadena == 1).Select(f => (f.Numerico, f.IdFichaTecnicaGeneral)).Single());
        }

        [Fact]
        public void FichaTecnicaGeneralShowsTheHeaderAndTheSheetsOfTheComponent()
        {
            Componentes();
            Screen.Tap("CABLE DE GUARDA");
            Answer("defecto en el Componente", "SI");
            Assert.StartsWith("== Ficha Tecnica ==", Text);
            // Replace makes the expected header use the platform's newline, the same one the page
            // text uses.
            Assert.Contains("V-101\r\nOrden de Trabajo:\r\nOT-RC-LIN-10".Replace("\r\n", Environment.NewLine), Text);
            Assert.Contains("Componente:" + Environment.NewLine + "CABLE DE GUARDA", Text);
            Assert.Contains("row \"CABLE DE GUARDA · CABLE DE GUARDA\"", Text);
            Assert.Contains("row \"MANT CABLE GUARDA · CABLE DE GUARDA\"", Text);
            // CADENAS belongs to another component, so it must not be offered for CABLE DE GUARDA.
            Assert.DoesNotContain("CADENAS", Text);
            Screen.Tap("CABLE DE GUARDA");
            Assert.Contains("row \"HEBRAS ROTAS · Tipo: NUMERICO · PENDIENTE\"", Text);
            Screen.Back();
            Screen.Tap("Volver");
            Assert.StartsWith("== Telvarex ==", Text);
        }

        [Fact]
        public void ParametersOfCadenaAndEstructuraWaitForTheirType()
        {
            Componentes();
            Abrir("CADENA DE AISLADORES", "CADENAS");
            // The picker starts at "-", and the sheet's parameters stay hidden until a Tipo de
            // Cadena is chosen.
            Assert.Contains("picker \"Seleccione Tipo de Cadena\" = - (CADENA FASE A | CADENA FASE B | CADENA FASE C)", Text);
            Assert.DoesNotContain("AISLADORES ROTOS", Text);
            Screen.Set("Seleccione Tipo de Cadena", "CADENA FASE B");
            Screen.Tap("AISLADORES ROTOS");
            Assert.Contains("Tipo de Cadena:" + Environment.NewLine + "CADENA FASE B", Text);
            Screen.Tap("Ir a Componentes");
            Abrir("ESTRUCTURA", "ESTRUCTURA CONCRETO");
            Screen.Set("Seleccione Tipo de Estructura", "MADERA");
            Screen.Tap("FISURAS");
            Assert.Contains("Tipo de Estructura:" + Environment.NewLine + "MADERA", Text);
            // Screen.Errors stays empty, so no page raised an error along this route.
            Assert.Empty(Screen.Errors);
        }

        [Fact]
        public void NumericoRefusesAnEmptyCantidadThenStoresTheValue()
        {
            Componentes();
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "HEBRAS ROTAS");
            Screen.Set("Observaciones", "hebras cortadas");
            Screen.Tap("Guardar");
            // An empty Cantidad is refused with a dialog, and nothing is saved until a value is
            // set.
            Answer("Es necesario un valor en Cantidad.", "Aceptar");
            Screen.Set("Cantidad", "3");
            Screen.Tap("Guardar");
            Assert.Contains("row \"HEBRAS ROTAS · Tipo: NUMERICO · REVISADO\"", Text);
            var f = Fichas().Single(x => x.IdParametroCadena == 1);
            // A value saved directly on a parameter has sub-parameter 0, sheet 2 and ConDefecto
            // SI.
            Assert.Equal(("3", "hebras cortadas", 0, 2, "SI"), (f.Numerico, f.Observaciones, f.IdSubParametroCadena, f.IdFichaTecnicaGeneral, f.ConDefecto));
            // A new record is keyed as it is looked up, without the sub-parameter opened before.
            GuardarTrasSubParametro("HEBRAS ROTAS", "Cantidad", "4");
            // After the detour, the record for component 3 and parameter 1 still has sub-parameter
            // 0, not the id 1 of EMPALMES FLOJOS.
            Assert.Equal(0, Fichas().Single(x => (x.IdComponente, x.IdParametroCadena) == (3, 1)).IdSubParametroCadena);
            Assert.Empty(Screen.Errors);
        }

        [Fact]
        public void TextoRefusesAnEmptyTextoThenStoresTheValue()
        {
            Componentes();
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "COMENTARIO");
            Screen.Tap("Guardar");
            Answer("Es necesario un valor en Texto", "Aceptar");
            Screen.Set("Tipo (Texto)", "sin novedad");
            Screen.Tap("Guardar");
            Assert.Contains("row \"COMENTARIO · Tipo: TEXTO · REVISADO\"", Text);
            var f = Fichas().Single(x => x.IdParametroCadena == 3);
            Assert.Equal(("sin novedad", 0), (f.Texto, f.IdSubParametroCadena));
            GuardarTrasSubParametro("COMENTARIO", "Tipo (Texto)", "otra");
            Assert.Equal(0, Fichas().Single(x => (x.IdComponente, x.IdParametroCadena) == (3, 3)).IdSubParametroCadena);
            Assert.Empty(Screen.Errors);
        }

        [Fact]
        public void SubParametroOpensThePageOfItsTipoAndKeysTheValue()
        {
            // TENSORES has an empty Tipo but no sub-parameters, which leads to the "no records"
            // message below.
            Parametro(8, 2, "TENSORES", "");
            Componentes();
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "EMPALMES");
            Assert.StartsWith("== Sub Parametros ==", Text);
            Screen.Tap("EMPALMES FLOJOS");
            Assert.Contains("Sub Parametro Cadena:" + Environment.NewLine + "EMPALMES FLOJOS", Text);
            Screen.Set("Tipo (Texto)", "dos flojos");
            Screen.Tap("Guardar");
            Assert.StartsWith("== Sub Parametros ==", Text);
            var f = Fichas().Single(x => x.IdParametroCadena == 5);
            // The sub-parameter's value is stored on parameter 5's record, keyed with
            // sub-parameter 1.
            Assert.Equal(("dos flojos", 1), (f.Texto, f.IdSubParametroCadena));
            // A parameter without sub-parameters says so, with no loading mask left over the message.
            Screen.Back();
            Screen.Tap("TENSORES");
            Assert.Contains("No se encontraron registros de SubParametros con el Parametro: TENSORES", Screen.Dialog);
            // No LOADING mask may remain on the page once the message is shown.
            Assert.DoesNotContain("LOADING", Text);
        }

        [Fact]
        public void ListaOffersTheSeededItemsAndStoresTheChosenOne()
        {
            Componentes();
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "ESTADO GENERAL");
            // The three items are not seeded by this test; the picker starts at "-", and saving is
            // refused until an item is chosen.
            Assert.Contains("picker \"Seleccione Item de la Lista\" = - (BUENO | REGULAR | MALO)", Text);
            Screen.Tap("Guardar");
            Answer("Es necesario seleccionar un valor de la Lista.", "Aceptar");
            Screen.Set("Seleccione Item de la Lista", "REGULAR");
            Screen.Set("Observaciones", "oxidado");
            Screen.Tap("Guardar");
            Assert.Contains("row \"ESTADO GENERAL · Tipo: LISTA · REVISADO\"", Text);
            var f = Fichas().Single(x => x.IdParametroCadena == 2);
            Assert.Equal(("REGULAR", "oxidado"), (f.Lista, f.Observaciones));
            Screen.Tap("ESTADO GENERAL");
            // Reopening the parameter shows the stored item preselected.
            Assert.Contains("= REGULAR (", Text);
        }

        [Fact]
        public void ArchivoNeedsAPhotoThenStoresItsName()
        {
            // A file in Home stands in for the camera's picture, and CYLANO_CAMERA points at it.
            var foto = Path.Combine(Home, "camara.jpg");
            Directory.CreateDirectory(Home);
            File.WriteAllText(foto, "jpeg");
            Environment.SetEnvironmentVariable("CYLANO_CAMERA", foto);
            Componentes();
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "FOTO");
            Screen.Tap("Guardar");
            Answer("Es necesario tomar una Foto.", "Aceptar");
            Screen.Tap("Tomar Foto");
            // The expected name is built from today's date in dd_MM_yyyy and the vano matricula
            // V-101; the file goes under Home/Temp.
            var nombre = $"F_{DateTime.Now:dd_MM_yyyy}_V-101_124.jpg";
            Answer("Archivo almacenado en: " + Path.Combine(Home, "Temp", nombre), "Aceptar");
            Screen.Set("Observaciones", "poste inclinado");
            Screen.Tap("Guardar");
            Assert.Contains("row \"FOTO · Tipo: ARCHIVO · REVISADO\"", Text);
            var f = Fichas().Single(x => x.IdParametroCadena == 4);
            Assert.Equal((nombre, "poste inclinado"), (f.Archivo, f.Observaciones));
            Assert.True(File.Exists(Path.Combine(Home, "Temp", nombre)));
        }

        [Fact]
        public void ComponentesObservadosListsTheComponentsWithADefect()
        {
            Componentes();
            Screen.Tap("CONDUCTOR");
            Answer("defecto en el Componente", "NO");
            Abrir("CABLE DE GUARDA", "CABLE DE GUARDA", "HEBRAS ROTAS");
            Screen.Set("Cantidad", "3");
            Screen.Set("Observaciones", "hebras cortadas");
            Screen.Tap("Guardar");
            // Componentes Observados is reached from the side menu that Screen.Menu opens.
            Screen.Menu();
            Screen.Tap("Componentes Observados");
            Assert.StartsWith("== Componentes Observados ==", Text);
            // Only components recorded with a defect are listed, with their order number, vano and
            // observations; CONDUCTOR, answered NO, is left out.
            Assert.Contains("row \"CABLE DE GUARDA · #OT: OT-RC-LIN-10 · Matricula: V-101 · Observaciones: hebras cortadas\"", Text);
            Assert.DoesNotContain("CONDUCTOR", Text);
        }
    }
}
