using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CylaNo.Models;
using Phone;
using Xunit;

namespace CylaNo.Tests
{
    /// <summary>The work orders on UserPage: the list, Reg. Manual, Editar, Eliminar and Leer QR.</summary>
    public class OrdenTrabajoTests : AppTest
    {
        public OrdenTrabajoTests()
        {
            Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = false });
            // JUAN PEREZ is person 2 in regional 2, the choice made in the forms and the
            // IdPersonal of the seeded orders.
            Data.InsertPersonal(new PersonalRealm { IdPersonal = 2, Nombre = "JUAN PEREZ", IdRegional = 2 });
            Data.InsertLinea(new LineaRealm { IdLinea = 283, Nombre = "CARRASCO", Matricula = "L-283", IdRegional = 2, Sigla = "CAR" });
            Data.InsertVano(new VanoRealm { IdVano = 1, Matricula = "V-1", IdLinea = 283 });
            Data.InsertVano(new VanoRealm { IdVano = 2, Matricula = "V-2", IdLinea = 283 });
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("CYLANO_QR", null);
            base.Dispose();
        }

        void Orden(int idOrdenTrabajo, string num) => Data.InsertOrdenTrabajo(new OrdenTrabajoRealm { IdOrdenTrabajo = idOrdenTrabajo, IdOrdenTrabajoDetalle = 1, IdTipoInspeccion = 1, IdLinea = 283, IdPersonal = 2, FechaInicio = "01/10/2019", FechaFin = "15/10/2019", NumOrdenTrabajo = num });

        /// <summary>
        /// interno ties each record to an order's internal id, which is the key the deletion check
        /// looks up.
        /// </summary>
        void Ficha(int interno, int idOrdenTrabajo, int vano, int componente, string conDefecto) => Data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = interno, IdOrdenTrabajo = idOrdenTrabajo, IdOrdenTrabajoDetalle = 1, IdVano = vano, IdComponente = componente, ConDefecto = conDefecto }, 2);

        List<OrdenTrabajo> Ordenes() => Data.GetOrdenTrabajos().Result as List<OrdenTrabajo> ?? new List<OrdenTrabajo>();

        /// <summary>
        /// Single fails the test when no row, or more than one row, holds that order number.
        /// </summary>
        static string Fila(string num) => Text.Split('\n').Single(l => l.Contains("#OT: " + num));

        [Fact]
        public void ListShowsNamesEstadoAndObservados()
        {
            Orden(100, "OT-RC-LIN-1");
            Orden(101, "OT-RC-LIN-2");
            Orden(102, "OT-RC-LIN-3");
            // OT 2: a component with a defect on vano 1, recorded twice, another one, and a NO.
            Ficha(2, 101, 1, 3, "SI");
            Ficha(2, 101, 1, 3, "SI");
            Ficha(2, 101, 1, 5, "SI");
            Ficha(2, 101, 1, 0, "NO");
            // OT 3: every vano of its line has a record.
            Ficha(3, 102, 1, 0, "NO");
            Ficha(3, 102, 2, 0, "NO");
            Start();
            Assert.Contains("L-283 · Linea: CARRASCO · INSPECCION NORMAL · Fechas: 01/10/2019 - 15/10/2019 · #OT: OT-RC-LIN-1 · Observados: 0 · PENDIENTE", Text);
            Assert.EndsWith("Observados: 2 · EN CURSO\" {Editar | Eliminar}", Fila("OT-RC-LIN-2").TrimEnd());
            Assert.EndsWith("Observados: 0 · REVISADO\" {Editar | Eliminar}", Fila("OT-RC-LIN-3").TrimEnd());
            Assert.Empty(Screen.Errors);
        }

        [Fact]
        public void RegManualStoresTheOrderAndTheListShowsIt()
        {
            Start();
            // A fresh start with no orders shows no rows and no dialog.
            Assert.DoesNotContain("row", Text);
            Assert.Null(Screen.Dialog);
            Screen.Tap("Reg. Manual");
            Assert.Contains("Proceso: NUEVO", Text);
            Screen.Set("Seleccione una Regional", "RC");
            // The field labelled "-" takes the line number. With regional RC it forms the order
            // number OT-RC-LIN-14.
            Screen.Set("-", "14");
            Screen.Set("Fecha Inicio", "01/10/2019");
            Screen.Set("Fecha Fin", "15/10/2019");
            Screen.Set("Seleccione un Responsable", "JUAN PEREZ");
            Screen.Set("Seleccione una Linea", "L-283");
            Screen.Set("Seleccione un Trabajo", "MANTENIMIENTO");
            Screen.Tap("Guardar OT");
            Assert.Contains("L-283 · Linea: CARRASCO · MANTENIMIENTO · Fechas: 01/10/2019 - 15/10/2019 · #OT: OT-RC-LIN-14 · Observados: 0 · PENDIENTE", Text);
            var ot = Ordenes().Single();
            // The first manual order gets internal id 1 and IdOrdenTrabajo 1. MANTENIMIENTO is
            // stored as inspection type 4.
            Assert.Equal((1, 1, 1, 4, 283, 2, "01/10/2019", "15/10/2019", "OT-RC-LIN-14"),
                (ot.IdOrdenTrabajoInterno, ot.IdOrdenTrabajoDetalle, ot.IdOrdenTrabajo, ot.IdTipoInspeccion, ot.IdLinea, ot.IdPersonal, ot.FechaInicio, ot.FechaFin, ot.NumOrdenTrabajo));
        }

        [Fact]
        public void RegManualRefusesAnEmptyNumberAndAMissingChoice()
        {
            Start();
            Screen.Tap("Reg. Manual");
            Screen.Set("Seleccione una Regional", "RC");
            Screen.Set("Seleccione un Responsable", "JUAN PEREZ");
            Screen.Set("Seleccione una Linea", "L-283");
            Screen.Tap("Guardar OT");
            // The number is checked before the Trabajo choice. After both refusals the form is
            // still open and nothing is stored.
            Assert.Contains("numero de Linea", Screen.Dialog);
            Screen.Answer("Aceptar");
            Screen.Set("-", "14");
            Screen.Tap("Guardar OT");
            Assert.Contains("Trabajo", Screen.Dialog);
            Screen.Answer("Aceptar");
            Assert.Contains("Proceso: NUEVO", Text);
            Assert.Empty(Ordenes());
        }

        [Fact]
        public void EditarOpensTheFilledFormAndUpdatesTheOrder()
        {
            Orden(100, "OT-RC-LIN-14");
            Start();
            // Screen.Do runs a row action on the row matching the order number.
            Screen.Do("OT-RC-LIN-14", "Editar");
            Assert.Contains("Proceso: EDITAR", Text);
            Assert.Contains("picker \"Seleccione una Regional\" = RC", Text);
            Assert.Contains("= 14", Text);
            Assert.Contains("picker \"Seleccione un Trabajo\" = INSPECCION NORMAL", Text);
            Screen.Set("Seleccione una Regional", "LP");
            Screen.Set("Fecha Fin", "20/10/2019");
            Screen.Tap("Guardar OT");
            // Changing the regional to LP rewrites the number to OT-LP-LIN-14 while keeping
            // internal id 1, the line and the person.
            Assert.Contains("Fechas: 01/10/2019 - 20/10/2019 · #OT: OT-LP-LIN-14", Text);
            var ot = Ordenes().Single();
            Assert.Equal((1, "OT-LP-LIN-14", "20/10/2019", 1, 283, 2), (ot.IdOrdenTrabajoInterno, ot.NumOrdenTrabajo, ot.FechaFin, ot.IdTipoInspeccion, ot.IdLinea, ot.IdPersonal));
        }

        [Fact]
        public void EliminarDeletesTheOrderAndItsRecords()
        {
            Orden(100, "OT-RC-LIN-1");
            Orden(101, "OT-RC-LIN-2");
            Ficha(1, 100, 1, 0, "NO");
            Ficha(2, 101, 1, 0, "NO");
            Start();
            Screen.Do("OT-RC-LIN-1", "Eliminar");
            Screen.Answer("SI");
            // The trailing space matches OT-RC-LIN-1 only as a whole number in the row text.
            Assert.DoesNotContain("OT-RC-LIN-1 ", Text);
            Assert.Contains("OT-RC-LIN-2", Text);
            Assert.Equal("OT-RC-LIN-2", Ordenes().Single().NumOrdenTrabajo);
            // The records of internal order 1 are deleted with it, while those of order 2 remain.
            Assert.False(Data.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = 1, IdVano = 1 }, 9).IsSuccess);
            Assert.True(Data.GetFichaTecnicaCadenaByParametros(new FichaTecnicaCadenaRealm { IdOrdenTrabajoInterno = 2, IdVano = 1 }, 9).IsSuccess);
        }

        string Qr(string texto)
        {
            var archivo = Path.Combine(Home, "qr.txt");
            File.WriteAllText(archivo, texto);
            Environment.SetEnvironmentVariable("CYLANO_QR", archivo);
            return Screen.Tap("Leer QR");
        }

        /// <summary>
        /// The scanned text is JSON carrying every field of an order.
        /// </summary>
        const string QrOrden = "{\"IdOrdenTrabajo\":200,\"IdOrdenTrabajoDetalle\":3,\"IdTipoInspeccion\":2,\"IdLinea\":283,\"IdPersonal\":2,\"FechaInicio\":\"01/11/2019\",\"FechaFin\":\"30/11/2019\",\"NumOrdenTrabajo\":\"OT-RC-LIN-20\"}";

        [Fact]
        public void LeerQrStoresTheOrderAndTheListShowsIt()
        {
            Start();
            Qr(QrOrden);
            Screen.Answer("Aceptar");
            // Inspection type 2 is shown as INSPECCION PATRULLAJE.
            Assert.Contains("INSPECCION PATRULLAJE · Fechas: 01/11/2019 - 30/11/2019 · #OT: OT-RC-LIN-20 · Observados: 0 · PENDIENTE", Text);
            var ot = Ordenes().Single();
            Assert.Equal((200, 3, 2, 283, 2, "OT-RC-LIN-20"), (ot.IdOrdenTrabajo, ot.IdOrdenTrabajoDetalle, ot.IdTipoInspeccion, ot.IdLinea, ot.IdPersonal, ot.NumOrdenTrabajo));
        }

        [Fact]
        public void LeerQrRefusesAStoredOrderAndOtherTextAndIgnoresACancelledScan()
        {
            // An order with the same id 200, detail 3 and number is already stored, so the scan is
            // refused as existing.
            Data.InsertOrdenTrabajo(new OrdenTrabajoRealm { IdOrdenTrabajo = 200, IdOrdenTrabajoDetalle = 3, NumOrdenTrabajo = "OT-RC-LIN-20" });
            Start();
            Qr(QrOrden);
            Assert.Contains("Registro existente", Screen.Dialog);
            Screen.Answer("Aceptar");
            // A link, an object without order fields, an array and an empty object are each
            // refused as not holding an order.
            foreach (var texto in new[] { "https://voltaria.example/ot/20", "{\"url\":\"x\"}", "[1,2]", "{}" })
            {
                Qr(texto);
                Assert.Contains("no contiene una Orden de Trabajo", Screen.Dialog);
                Screen.Answer("Aceptar");
            }
            // With CYLANO_QR unset, the scan counts as cancelled: no dialog appears and only the
            // first order remains.
            Environment.SetEnvironmentVariable("CYLANO_QR", null);
            Screen.Tap("Leer QR");
            Assert.Null(Screen.Dialog);
            Assert.Single(Ordenes());
            Assert.Empty(Screen.Errors);
        }
    }
}
