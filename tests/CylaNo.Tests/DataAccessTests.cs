using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CylaNo.Data;
using CylaNo.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaNo.Tests
{
    /// <summary>The data layer the jobs rest on, through DataAccess on the Realm stand-in.</summary>
    public class DataAccessTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "cylano-test-" + Guid.NewGuid().ToString("N"));
        readonly DataAccess data = new DataAccess();

        public DataAccessTests() => Environment.SetEnvironmentVariable("CYLANO_HOME", home);

        /// <summary>
        /// The recursive delete removes the database file together with anything else the test left
        /// in the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(home, true);

        [Fact]
        public void InsertWithStoredIdIsRefusedWithTheStoresMessage()
        {
            // The second insert reuses key 283. The test expects the store to refuse it with a
            // message naming the key, and row "A" to stay as it was.
            Assert.True(data.InsertLinea(new LineaRealm { IdLinea = 283, Nombre = "A", Matricula = "L1", IdRegional = 1, Sigla = "RC" }).IsSuccess);
            var res = data.InsertLinea(new LineaRealm { IdLinea = 283, Nombre = "B", Matricula = "L2", IdRegional = 1, Sigla = "RC" });
            Assert.False(res.IsSuccess);
            Assert.Contains("283", res.Message);
            Assert.Equal("A", ((List<Linea>)data.GetLineas().Result).Single().Nombre);
        }

        [Fact]
        public void WriteIsReadByTheNextCallAndSurvivesReopening()
        {
            // No IdRegional is given, yet the row read back has id 1. A separate DataAccess reads
            // it, which proves the commit reached the file and was not just held in memory.
            data.InsertRegional(new RegionalRealm { Nombre = "PANDO", Sigla = "RP" });
            var regional = ((List<Regional>)new DataAccess().GetRegionales().Result).Single();
            Assert.Equal(1, regional.IdRegional);
            Assert.True(data.UpdateRegional(1, new RegionalRealm { Nombre = "PANDO NORTE", Sigla = "RP" }).IsSuccess);
            Assert.Equal("PANDO NORTE", ((List<Regional>)new DataAccess().GetRegionales().Result).Single().Nombre);
            // Conexion.miConexion is relative, so the file must end up directly under the test's
            // CYLANO_HOME folder.
            Assert.True(File.Exists(Path.Combine(home, Conexion.miConexion)));
        }

        [Fact]
        public void ResetLeavesTheSeededCatalogsAndDropsAddedStructureTypes()
        {
            // After the added structure type and a reset, seeding again must give the four
            // regionals in alphabetical order and only the four seeded structure types.
            data.InitialDataBase();
            data.InsertTipoEstructura(new TipoEstructuraRealm { Descripcion = "POSTE NUEVO" });
            data.DeleteAllDataBase();
            data.InitialDataBase();
            var regionales = (List<Regional>)data.GetRegionales().Result;
            Assert.Equal(new[] { "BENI", "COCHABAMBA", "LA PAZ", "ORURO" }, regionales.Select(r => r.Nombre));
            Assert.Equal(4, ((List<TipoEstructura>)data.GetTipoEstructuras().Result).Count);
            // A batch of sheets that are all stored already stores nothing and says so.
            var hojas = new List<FichaTecnicaGeneralRealm> { new FichaTecnicaGeneralRealm { IdComponente = 1, NombreFichaTecnica = "CABLE DE GUARDA" } };
            Assert.False(data.InsertFichasTecnicasGeneral(hojas).IsSuccess);
        }

        [Fact]
        public void FichaTecnicaCadenaRecordsAreNumberedFoundUpdatedAndDeletedByOrder()
        {
            // The records are numbered in insertion order, so the order-200 record, inserted
            // second, is the one the lookup finds as id 2.
            data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 100, IdOrdenTrabajoDetalle = 1, IdVano = 5, ConDefecto = "NO" }, 1);
            data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 200, IdOrdenTrabajoDetalle = 1, IdVano = 5, ConDefecto = "SI" }, 2);
            // The lookup key holds only order, detail and span. ConDefecto is left out and plays
            // no part in the match.
            var key = new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 200, IdOrdenTrabajoDetalle = 1, IdVano = 5 };
            var found = (FichaTecnicaCadena)data.GetFichaTecnicaCadenaByParametros2(key).Result;
            Assert.Equal(2, found.IdFichaTecnicaCadena);

            // The update addresses the record by id 2. Reading it back by the same three values
            // must show the new Texto.
            data.UpdateFichaTecnicaCadena(2, new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 200, IdOrdenTrabajoDetalle = 1, IdVano = 5, ConDefecto = "NO", Texto = "x" });
            Assert.Equal("x", ((FichaTecnicaCadena)data.GetFichaTecnicaCadenaByParametros2(key).Result).Texto);

            // Deleting by order 200 must leave the order-100 record on the same detail and span
            // untouched.
            data.DeleteFichaTecnicaCadenaByOrdenTrabajo(200);
            Assert.False(data.GetFichaTecnicaCadenaByParametros2(key).IsSuccess);
            Assert.True(data.GetFichaTecnicaCadenaByParametros2(new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 100, IdOrdenTrabajoDetalle = 1, IdVano = 5 }).IsSuccess);
        }
    }
}
