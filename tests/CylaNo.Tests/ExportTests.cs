using System.Collections.Generic;
using System.IO;
using System.Linq;
using CylaNo.Models;
using MiniExcelLibs;
using Phone;
using Xunit;

namespace CylaNo.Tests
{
    /// <summary>UserPage's exports of the inspection records: Exp. FichaTecnica and Dev-XLS.</summary>
    public class ExportTests : AppTest
    {
        string Folder => Path.Combine(Home, "FichaTecnica");

        /// <summary>
        /// IsAdmin false gives the user session. The no-data test stores only this session, with no
        /// catalogs.
        /// </summary>
        void Session() => Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = false });

        void Records()
        {
            Data.InitialDataBase();
            Data.InsertLinea(new LineaRealm { IdLinea = 10, Nombre = "LINEA SUR", Matricula = "LS", IdRegional = 2, Sigla = "RC" });
            Data.InsertOrdenTrabajo(new OrdenTrabajoRealm { IdOrdenTrabajo = 500, IdOrdenTrabajoDetalle = 1, IdLinea = 10, IdPersonal = 1, IdTipoInspeccion = 1, NumOrdenTrabajo = "OT-77", FechaInicio = "01/02/2024", FechaFin = "03/02/2024" });
            Data.InsertVano(new VanoRealm { IdVano = 5, Matricula = "V-005", IdLinea = 10, NroCadenas = 3 });
            Data.InsertParametroCadena(new ParametroCadenaRealm { IdParametroCadena = 7, IdFichaTecnicaGeneral = 3, Descripcion = "AISLADOR", Tipo = "NUMERICO" });
            Data.InsertSubParametroCadena(new SubParametroCadenaRealm { IdSubParametroCadena = 8, IdParametroCadena = 7, Descripcion = "ROTURA", Tipo = "TEXTO" });
            // The complete record names ids that match the rows inserted above, so the export can
            // turn each id into a name. The record inserted next has none of these ids.
            Data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = 1, IdOrdenTrabajo = 500, IdOrdenTrabajoDetalle = 1, IdVano = 5, IdComponente = 2, IdFichaTecnicaGeneral = 3, IdParametroCadena = 7, IdSubParametroCadena = 8, IdTipoCadena = 1, ConDefecto = "SI", Numerico = "12", Lista = "L", Texto = "roto", Archivo = "F.jpg", Observaciones = "obs", FechaRegistro = "02/02/2024", HoraRegistro = "10:15" }, 7);
            Data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = 1, IdOrdenTrabajo = 500, IdOrdenTrabajoDetalle = 1, IdVano = 5, ConDefecto = "NO" }, 1);
            Session();
        }

        List<IDictionary<string, object>> Export(string button)
        {
            Start();
            Screen.Tap(button);
            Assert.StartsWith("ALERT ", Screen.Dialog);
            // For a dialog such as "ALERT ... la ruta:/tmp/x/FichaTecnica/a.xlsx [Aceptar]", the
            // text between "la ruta:" and " [" is the path.
            var path = Screen.Dialog.Split("la ruta:")[1].Split(" [")[0];
            Assert.Equal(Folder, Path.GetDirectoryName(path));
            return MiniExcel.Query(path, useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
        }

        [Fact]
        public void ExpFichaTecnicaWritesOneRowPerRecordWithItsNames()
        {
            Records();
            var rows = Export("Exp. FichaTecnica");
            // Row 0 shows names in place of ids: OT-77, LINEA SUR and V-005 from the inserted
            // rows, then names from the seeded catalogs. In row 1, which has no component, sheet,
            // parameter, sub-parameter or chain type, the first ten columns hold only its order,
            // line and span names and ConDefecto.
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { "OT-77", "LINEA SUR", "V-005", "CADENA DE AISLADORES", "CADENAS", "AISLADOR", "ROTURA", "CADENA FASE A", null,
                "SI", "12", "L", "roto", "F.jpg", "obs", "02/02/2024", "10:15" }, rows[0].Values);
            Assert.Equal(new object[] { "OT-77", "LINEA SUR", "V-005", null, null, null, null, null, null, "NO" }, rows[1].Values.Take(10));
        }

        [Fact]
        public void DevXlsWritesEveryColumnWithItsIdsInAWorkbookOfItsOwn()
        {
            Records();
            // Exp. FichaTecnica runs first, so the two-file count at the end shows that Dev-XLS
            // writes a workbook of its own rather than overwriting that one.
            Export("Exp. FichaTecnica");
            Screen.Answer("Aceptar");
            var rows = Export("Dev-XLS");
            // The header must list exactly the properties that FichaTecnicaCadenaRealm declares
            // itself. The DeclaringType filter drops inherited ones.
            Assert.Equal(typeof(FichaTecnicaCadenaRealm).GetProperties().Where(p => p.DeclaringType == typeof(FichaTecnicaCadenaRealm)).Select(p => p.Name), rows[0].Keys);
            // Numeric cells come back from MiniExcel as double, so the ids compare as 1d, 7d and
            // so on, while text stays a string.
            Assert.Equal(new object[] { 1d, 1d, 7d, 8d, 2d, 3d, 1d, 0d, 1d, 500d, 5d, "SI" }, rows[0].Values.Take(12));
            // The second record reads back as id 2 even though it was inserted with 1 as its
            // second argument.
            Assert.Equal(2d, rows[1]["IdFichaTecnicaCadena"]);
            Assert.Equal(2, Directory.GetFiles(Folder).Length);
        }

        [Fact]
        public void WithNoRecordBothExportsSayNoDataAndWriteNothing()
        {
            Session();
            Start();
            foreach (var button in new[] { "Exp. FichaTecnica", "Dev-XLS" })
            {
                Screen.Tap(button);
                // Each button must show the no-data error, which is dismissed before the next tap.
                Assert.Contains("Error: No fué posible exportar los datos.", Screen.Dialog);
                Screen.Answer("Aceptar");
            }
            // Passes both when the folder was never created and when it exists but is empty.
            Assert.False(Directory.Exists(Folder) && Directory.GetFiles(Folder).Any());
        }
    }
}
