using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CylaNo.Models;
using Xunit;
using static Phone.Screen;

namespace CylaNo.Tests
{
    /// <summary>The seven catalogs of an administrator's session (issue 5).</summary>
    public class GestorTests : AppTest
    {
        /// <summary>Starts the app on an administrator's session and opens the catalog from the menu.</summary>
        void Open(string catalogo)
        {
            // The session must be stored before Start for the app to open as administrator of
            // regional 2.
            Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = true });
            Start();
            Menu();
            Tap(catalogo);
            // Clears notices such as an empty catalog's, so each test begins on the list itself.
            Ok();
        }

        /// <summary>Dismisses the notices shown (e.g. an empty list's).</summary>
        static void Ok() { while (Dialog != null && Dialog.EndsWith("[Aceptar]")) Answer("Aceptar"); }

        /// <summary>
        /// A failed Response, as for an empty catalog, gives an empty list here rather than a cast
        /// of its Result. That lets Assert.Empty(Stored("Lineas")) pass on an empty store.
        /// </summary>
        static List<T> Rows<T>(Response r) => r.IsSuccess ? (List<T>)r.Result : new List<T>();

        void Linea() => Data.InsertLinea(new LineaRealm { IdLinea = 283, Nombre = "AROCAGUA", Matricula = "L1", IdRegional = 2, Sigla = "RC" });

        /// <summary>
        /// Optional text fields are empty strings, and Orden equals the id.
        /// </summary>
        void Vano(int id, string matricula) => Data.InsertVano(new VanoRealm { IdVano = id, Matricula = matricula, IdLinea = 283, Longitud = "300", Orden = id, CoordenadasS = "", CoordenadasW = "", TipoTerna = "", TipoEstructura = "", ModeloEstructura = "", NroCadenas = 3, Latitude = "", Longitude = "" });

        /// <summary>
        /// Parameters hang under sheet 2, which the pages show as "Ficha Tecnica: CABLE DE GUARDA".
        /// </summary>
        void Parametro(int id, string descripcion) => Data.InsertParametroCadena(new ParametroCadenaRealm { IdParametroCadena = id, IdFichaTecnicaGeneral = 2, Descripcion = descripcion, Orden = id, Tipo = "NUMERICO" });

        void SubParametro(int id, int idParametro, string descripcion, string tipo) => Data.InsertSubParametroCadena(new SubParametroCadenaRealm { IdSubParametroCadena = id, IdParametroCadena = idParametro, Descripcion = descripcion, Orden = id, Tipo = tipo });

        /// <summary>Names of the rows the catalog has stored.</summary>
        IEnumerable<string> Stored(string catalogo)
        {
            // The label compared depends on the catalog: Nombre, Matricula or Descripcion. Any
            // other name, here "SubParametros", falls to sub-parameters.
            switch (catalogo)
            {
                case "Regionales": return Rows<Regional>(Data.GetRegionales()).Select(a => a.Nombre);
                case "Usuarios": return Rows<Personal>(Data.GetPersonales()).Select(a => a.Nombre);
                case "Lineas": return Rows<Linea>(Data.GetLineas()).Select(a => a.Nombre);
                case "Vanos": return Rows<Vano>(Data.GetVanos()).Select(a => a.Matricula);
                case "Componentes": return Rows<Componente>(Data.GetComponentes()).Select(a => a.Descripcion);
                case "Parametros": return Rows<ParametroCadena>(Data.GetParametroCadenas()).Select(a => a.Descripcion);
                default: return Rows<SubParametroCadena>(Data.GetSubParametroCadenas()).Select(a => a.Descripcion);
            }
        }

        /// <summary>Eliminar asks first, then the row leaves the list and the store.</summary>
        void Eliminar(string catalogo, string fila)
        {
            // The confirmation is recognised by the "¿" of its question. Answering "si" must
            // remove the row from both the page text and the store.
            Do(fila, "Eliminar");
            Assert.Contains("¿", Dialog);
            Answer("si");
            Ok();
            Assert.DoesNotContain(fila, Text);
            Assert.DoesNotContain(fila, Stored(catalogo));
        }

        [Fact]
        public void RegionalesNuevoEditarEliminar()
        {
            Open("Regionales");
            Assert.Contains("row \"BENI · Sigla: RB\"", Text);
            // Lowercase input is stored and shown in uppercase: "pando" and "rp" become "PANDO ·
            // Sigla: RP".
            Tap("Nuevo"); Set("Nombre", "pando"); Set("Sigla", "rp"); Tap("Guardar");
            Assert.Contains("row \"PANDO · Sigla: RP\"", Text);
            Do("PANDO", "Editar"); Set("Nombre", "pando norte"); Tap("Guardar");
            Assert.Contains("row \"PANDO NORTE · Sigla: RP\"", Text);
            Assert.Contains("PANDO NORTE", Stored("Regionales"));
            Eliminar("Regionales", "PANDO NORTE");
        }

        [Fact]
        public void UsuariosNuevoEditarEliminar()
        {
            Open("Usuarios");
            Assert.Contains("ADMINISTRADOR", Text);
            Tap("Nuevo"); Set("Nombre", "juan perez"); Set("Seleccione una Regional", "COCHABAMBA"); Tap("Guardar");
            Assert.Contains("row \"JUAN PEREZ · Regional: COCHABAMBA\"", Text);
            Do("JUAN PEREZ", "Editar"); Set("Seleccione una Regional", "ORURO"); Tap("Guardar");
            Assert.Contains("row \"JUAN PEREZ · Regional: ORURO\"", Text);
            // The seeded regionals are numbered in alphabetical order from 1 (BENI 1, COCHABAMBA
            // 2, LA PAZ 3, ORURO 4). Picking ORURO must therefore store IdRegional 4.
            Assert.Equal(4, Rows<Personal>(Data.GetPersonales()).Single(a => a.Nombre == "JUAN PEREZ").IdRegional);
            Eliminar("Usuarios", "JUAN PEREZ");
        }

        [Fact]
        public void LineasNuevoEditarEliminar()
        {
            Open("Lineas");
            Tap("Nuevo"); Set("Id Linea", "283"); Set("Nombre", "arocagua"); Set("Matricula", "l1"); Set("Sigla", "rc");
            Set("Seleccione una Regional", "COCHABAMBA"); Tap("Guardar");
            // The row label starts with the matricula, then lists id, name, regional and sigla,
            // all uppercased.
            Assert.Contains("row \"L1 · IdLinea: 283 · Nombre: AROCAGUA · Regional: COCHABAMBA · Sigla: RC\"", Text);
            Do("L1", "Editar"); Set("Nombre", "arocagua norte"); Tap("Guardar");
            Assert.Contains("Nombre: AROCAGUA NORTE", Text);
            Assert.Equal(new[] { "AROCAGUA NORTE" }, Stored("Lineas"));
            Eliminar("Lineas", "AROCAGUA NORTE");
        }

        [Fact]
        public void VanosNuevoConCoordenadasEditarEliminar()
        {
            Linea();
            Environment.SetEnvironmentVariable("CYLANO_GPS", "-17.5;-66.25");
            try
            {
                Open("Vanos");
                Tap("Nuevo"); Set("Id Vano", "11"); Set("Matricula", "1a1v1 001"); Set("Seleccione una Linea", "L1");
                Set("Longitud", "267.90"); Set("Orden", "1"); Set("NroCadenas", "3"); Tap("Obtener Coordenadas");
                Assert.Contains("entry \"Coordenada Latitude\" = " + (-17.5).ToString(), Text);
                Assert.Contains("entry \"Coordenada Longitude\" = " + (-66.25).ToString(), Text);
                Tap("Guardar");
            }
            finally { Environment.SetEnvironmentVariable("CYLANO_GPS", null); }
            // Terna and Estructura were never set, so they render empty between their separators.
            Assert.Contains("row \"IdVano: 11 · Matricula: 1A1V1 001 · Terna:  · Estructura:  · Linea: L1 · Nombre Linea: AROCAGUA\"", Text);
            Assert.Equal((-17.5).ToString(), Rows<Vano>(Data.GetVanos()).Single().Latitude);
            // The typed CoordenadasS must survive the failed fix that follows, as the store check
            // afterwards confirms.
            Do("1A1V1 001", "Editar"); Set("Tipo Terna", "simple terna"); Set("CoordenadasS", "17 30.000");
            Tap("Obtener Coordenadas"); // no fix without CYLANO_GPS: an error, no crash
            Assert.Empty(Errors); Ok(); Tap("Guardar");
            Assert.Contains("Terna: SIMPLE TERNA", Text);
            Assert.Equal("SIMPLE TERNA", Rows<Vano>(Data.GetVanos()).Single().TipoTerna);
            Assert.Equal("17 30.000", Rows<Vano>(Data.GetVanos()).Single().CoordenadasS);
            Eliminar("Vanos", "1A1V1 001");
        }

        [Fact]
        public void VanosBuscarFiltraPorMatriculaYNuevoPideLineas()
        {
            // With no line stored, Nuevo shows the notice and leaves the list open instead of
            // opening the form.
            Open("Vanos");
            Tap("Nuevo");
            Assert.Contains("Primeramente se debe registrar datos de Lineas.", Dialog);
            Ok();
            Assert.Equal("== Lista de Vanos ==", Text.Split('\n')[0].Trim());
            Linea(); Vano(1, "1A1V1 001"); Vano(2, "1A1V1 002");
            // Reopening the list from the menu picks up the spans inserted directly. The page
            // shows a count of 2, and after filtering by "002" it shows 1 with only the matching
            // span.
            Menu(); Tap("Vanos");
            Assert.Contains("\n2", Text);
            Set("Buscar Vano", "002");
            Assert.Contains("\n1", Text);
            Assert.Contains("1A1V1 002", Text);
            Assert.DoesNotContain("1A1V1 001", Text);
        }

        [Fact]
        public void ComponentesNuevoEditarEliminar()
        {
            Open("Componentes");
            // CABLE DE GUARDA is a seeded component, so the list is not empty on opening.
            Assert.Contains("row \"CABLE DE GUARDA\"", Text);
            Tap("Nuevo"); Set("Descripcion", "herraje"); Tap("Guardar");
            Assert.Contains("row \"HERRAJE\"", Text);
            Do("HERRAJE", "Editar"); Set("Descripcion", "herrajes"); Tap("Guardar");
            Assert.Contains("row \"HERRAJES\"", Text);
            Assert.Contains("HERRAJES", Stored("Componentes"));
            Eliminar("Componentes", "HERRAJES");
        }

        [Fact]
        public void ParametrosNuevoEditarEliminar()
        {
            Open("Parametros");
            // The new parameter is not linked to a sheet here, yet its row shows CABLE DE GUARDA.
            Tap("Nuevo"); Set("Id Parametro", "501"); Set("Descripcion", "diametro"); Set("Seleccione una Tipo", "NUMERICO"); Set("Orden", "1"); Tap("Guardar");
            Assert.Contains("row \"IdParametro: 501 · DIAMETRO · Tipo Parametro: NUMERICO · Ficha Tecnica: CABLE DE GUARDA\"", Text);
            Do("DIAMETRO", "Editar"); Set("Descripcion", "diametro ext"); Tap("Guardar");
            Assert.Contains("DIAMETRO EXT", Text);
            Assert.Equal(new[] { "DIAMETRO EXT" }, Stored("Parametros"));
            Eliminar("Parametros", "DIAMETRO EXT");
        }

        [Fact]
        public void SubParametrosNuevoEditarEliminar()
        {
            // Two parameters make the picker choice meaningful. The sub-parameter must stay under
            // SEGUNDO (501) after an edit that leaves the picker alone.
            Parametro(500, "PRIMERO"); Parametro(501, "SEGUNDO");
            Open("SubParametros");
            Tap("Nuevo"); Set("Id Sub Parametro", "71"); Set("Seleccione un Parámetro", "SEGUNDO"); Set("Descripcion", "sub uno");
            Set("Seleccione una Tipo", "TEXTO"); Set("Orden", "1"); Tap("Guardar");
            Assert.Contains("SUB UNO · Ficha Técnica: CABLE DE GUARDA · Parámetro: SEGUNDO · Tipo SubParametro: TEXTO\"", Text);
            // Editing without touching the parameter keeps it under its parameter.
            Do("SUB UNO", "Editar");
            Assert.Contains("picker \"Seleccione un Parámetro\" = SEGUNDO", Text);
            Set("Descripcion", "sub uno b"); Tap("Guardar");
            Assert.Contains("SUB UNO B · Ficha Técnica: CABLE DE GUARDA · Parámetro: SEGUNDO", Text);
            Assert.Equal(501, Rows<SubParametroCadena>(Data.GetSubParametroCadenas()).Single().IdParametroCadena);
            Eliminar("SubParametros", "SUB UNO B");
        }

        [Fact]
        public void SubParametroSinTipoNoMuestraTipo()
        {
            Parametro(500, "PRIMERO");
            // The types given are "TEXTO", "SIN TIPO" and empty. Only the first row may show a
            // "Tipo SubParametro" part, so the other two must end right after the parameter name.
            SubParametro(71, 500, "CON TIPO", "TEXTO"); SubParametro(72, 500, "SIN", "SIN TIPO"); SubParametro(73, 500, "VACIO", "");
            Open("SubParametros");
            Assert.Contains("CON TIPO · Ficha Técnica: CABLE DE GUARDA · Parámetro: PRIMERO · Tipo SubParametro: TEXTO\"", Text);
            Assert.Contains("SIN · Ficha Técnica: CABLE DE GUARDA · Parámetro: PRIMERO\"", Text);
            Assert.Contains("VACIO · Ficha Técnica: CABLE DE GUARDA · Parámetro: PRIMERO\"", Text);
        }

        /// <summary>Exportar writes the catalog's file; Importar after a delete brings the row back.</summary>
        [Theory]
        [InlineData("Regionales", "BENI")]
        [InlineData("Usuarios", "JUAN")]
        [InlineData("Lineas", "AROCAGUA")]
        [InlineData("Vanos", "1A1V1 002")]
        [InlineData("Componentes", "TERRENO")]
        [InlineData("Parametros", "SEGUNDO")]
        [InlineData("SubParametros", "SUB DOS")]
        public void ExportarImportar(string catalogo, string fila)
        {
            // These fixtures give every catalog the row named in the data. For example, JUAN with
            // id 5 in regional 2 for Usuarios, and SUB DOS under PRIMERO for SubParametros.
            Data.InsertPersonal(new PersonalRealm { IdPersonal = 5, Nombre = "JUAN", IdRegional = 2 });
            Linea(); Vano(1, "1A1V1 001"); Vano(2, "1A1V1 002");
            Parametro(500, "PRIMERO"); Parametro(501, "SEGUNDO");
            SubParametro(71, 500, "SUB UNO", "TEXTO"); SubParametro(72, 500, "SUB DOS", "TEXTO");
            Open(catalogo);
            var antes = Stored(catalogo).ToList();
            Tap("Exportar");
            // The file is written to the data folder set for the test, named after the catalog,
            // such as Home/Lineas.json.
            Assert.Contains("Archivo Exportado en: " + Path.Combine(Home, catalogo + ".json"), Dialog);
            Ok();
            Eliminar(catalogo, fila);
            Tap("Importar"); Answer("si");
            Assert.Contains("importados correctamente", Dialog);
            Ok();
            Assert.Contains(fila, Text);
            Assert.Equal(antes.OrderBy(a => a), Stored(catalogo).OrderBy(a => a));
        }

        [Fact]
        public void CampoObligatorioVacioSeRechazaSinGuardar()
        {
            Open("Lineas");
            // Every field except Nombre is filled, so the refusal can only come from the empty
            // name.
            Tap("Nuevo"); Set("Id Linea", "283"); Set("Matricula", "l1"); Set("Sigla", "rc"); Set("Seleccione una Regional", "COCHABAMBA");
            Tap("Guardar");
            Assert.Contains("Es necesario un valor en Nombre de la Linea.", Dialog);
            Ok();
            // After the notice the form stays open, and nothing reaches the store.
            Assert.Contains("== Gestionar Lineas ==", Text);
            Assert.Empty(Stored("Lineas"));
        }

        [Fact]
        public void ImportarSinArchivoLoDiceYConservaLasFilas()
        {
            // No export was made, so the data folder holds no Componentes.json.
            Open("Componentes");
            var antes = Stored("Componentes").ToList();
            Tap("Importar"); Answer("si");
            Assert.Contains("No se encontró el archivo de datos para Componentes", Dialog);
            Ok();
            Assert.Contains("row \"CABLE DE GUARDA\"", Text);
            Assert.Equal(antes, Stored("Componentes"));
        }

        /// <summary>Importar refuses a file with a null list or an item lacking a field and keeps the rows; it reports rows the store rejects.</summary>
        [Theory]
        [InlineData("Regionales", "[{\"IdRegional\":9,\"Nombre\":\"PANDO\"}]", "no contiene datos válidos")]
        [InlineData("Usuarios", "null", "no contiene datos válidos")]
        [InlineData("Lineas", "[{\"IdLinea\":7,\"Nombre\":\"A\"}]", "no contiene datos válidos")]
        [InlineData("Vanos", "null", "no contiene datos válidos")]
        [InlineData("Componentes", "[{\"IdComponente\":9}]", "no contiene datos válidos")]
        [InlineData("Parametros", "[{\"IdParametroCadena\":9,\"Descripcion\":\"X\"}]", "no contiene datos válidos")]
        [InlineData("SubParametros", "null", "no contiene datos válidos")]
        [InlineData("Lineas", "[{\"IdLinea\":7,\"Nombre\":\"A\",\"Matricula\":\"A\"},{\"IdLinea\":7,\"Nombre\":\"B\",\"Matricula\":\"B\"}]", "No se importaron 1 registros de Lineas")]
        public void ImportarArchivoInvalidoConservaLasFilasYRechazosSeDicen(string catalogo, string json, string mensaje)
        {
            Linea(); Vano(1, "1A1V1 001"); Parametro(500, "PRIMERO"); SubParametro(71, 500, "SUB UNO", "TEXTO");
            Open(catalogo);
            var antes = Stored(catalogo).ToList();
            // The hand-written file stands where Exportar would have written it.
            File.WriteAllText(Path.Combine(Home, catalogo + ".json"), json);
            Tap("Importar"); Answer("si");
            Assert.Contains(mensaje, Dialog);
            Ok();
            // Invalid files must leave the rows as they were. The duplicate-key file instead
            // stores only its first "A" row and reports the second as rejected. The line AROCAGUA,
            // stored before, is then gone too, so a valid import replaces the catalog's rows.
            Assert.Equal(mensaje.StartsWith("No se") ? new List<string> { "A" } : antes, Stored(catalogo));
        }

        /// <summary>A span stored with no line and no Tipo Terna (as an import may leave it) opens to edit; saving it reports the error.</summary>
        [Fact]
        public void VanoSinLineaNiTernaSeEdita()
        {
            Data.InsertVano(new VanoRealm { IdVano = 5, Matricula = "1A1V1 005", IdLinea = 283, Longitud = "300", Orden = 5, NroCadenas = 3, Latitude = "", Longitude = "" });
            Open("Vanos");
            Do("1A1V1 005", "Editar");
            Assert.Contains("Proceso: EDITAR", Text);
            // With the line now present the form is reopened and saved. The failure must come up
            // as an "Error - " dialog, with nothing recorded in Errors.
            Linea(); Back(); Do("1A1V1 005", "Editar"); Tap("Guardar");
            Assert.Empty(Errors);
            Assert.Contains("Error - ", Dialog);
        }
    }
}
