/*
 * Drives the app through its screen and data helpers to check session handling: choosing a
 * regional and user on Inicio, the administrator password login, the menu's pages and confirmed
 * actions, and the help. Session seeds a stored session and restarts, so most tests begin on the
 * user page. AddOrder and RecordStored plant one work order with one record and later check
 * whether that record survived. Told handles the message dialogs that validation raises. One test
 * runs the host as a separate process, because leaving the app ends that process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CylaNo.Models;
using CylaNo.ViewModels;
using Phone;
using Xunit;

namespace CylaNo.Tests
{
    /// <summary>The start, Inicio, the administrator's login, the menu and its confirmed actions, and the help.</summary>
    public class SessionTests : AppTest
    {
        /// <summary>
        /// Starts once so the inserted session lands in the app's data, then starts again so the
        /// app reads it at launch; the returned screen is the second start's.
        /// </summary>
        string Session(bool isAdmin)
        {
            Start();
            Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = isAdmin });
            return Start();
        }

        /// <summary>
        /// Opens the menu, then taps the entry with this title and returns the screen that follows.
        /// </summary>
        static string Menu(string entry)
        {
            Screen.Menu();
            return Screen.Tap(entry);
        }

        /// <summary>
        /// Seeds order 100 with detail 1 and a record on vano 5 for the same order and detail, so
        /// reset tests can check that both the order and the record are removed.
        /// </summary>
        void AddOrder()
        {
            Data.InsertOrdenTrabajo(new OrdenTrabajoRealm { IdOrdenTrabajo = 100, IdOrdenTrabajoDetalle = 1, IdTipoInspeccion = 1, IdLinea = 283, IdPersonal = 1, FechaInicio = "01/10/2019", FechaFin = "15/10/2019", NumOrdenTrabajo = "OT-RC-LIN-14" });
            Data.InsertFichaTecnicaCadena(new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 100, IdOrdenTrabajoDetalle = 1, IdVano = 5, ConDefecto = "NO" }, 1);
        }

        /// <summary>
        /// Looks the record up by the same order, detail and vano keys that AddOrder uses, so it is
        /// true only while that record exists.
        /// </summary>
        bool RecordStored => Data.GetFichaTecnicaCadenaByParametros2(new FichaTecnicaCadenaRealm { IdOrdenTrabajo = 100, IdOrdenTrabajoDetalle = 1, IdVano = 5 }).IsSuccess;

        DatoInicial Stored => (DatoInicial)Data.GetDatoInicial().Result;

        /// <summary>
        /// Checks the message, then dismisses it with Aceptar so the next step acts on the page
        /// again.
        /// </summary>
        static void Told(string message)
        {
            Assert.Contains(message, Screen.Dialog);
            Screen.Answer("Aceptar");
        }

        [Fact]
        public void StoredSessionOpensTheUserPageAtOnce()
        {
            var screen = Session(false);
            Assert.Contains("== Telvarex ==", screen);
            Assert.Contains("Regional: COCHABAMBA - Usuario: ADMINISTRADOR", screen);
        }

        [Fact]
        public void InicioStoresTheChosenRegionalAndUser()
        {
            Start();
            Data.InsertPersonal(new PersonalRealm { Nombre = "JUAN PEREZ", IdRegional = 2 });
            Screen.Tap("Ingresar");
            Told("Seleccione una Regional");
            Screen.Set("Seleccione una Regional", "COCHABAMBA");
            Screen.Tap("Ingresar");
            Told("Seleccione un Usuario");
            Screen.Set("Seleccione un Usuario", "JUAN PEREZ");
            // Another regional lists its own users and drops the chosen one.
            Assert.Contains("\"Seleccione un Usuario\" = - ()", Screen.Set("Seleccione una Regional", "LA PAZ"));
            Screen.Tap("Ingresar");
            Told("Seleccione un Usuario");
            Screen.Set("Seleccione una Regional", "COCHABAMBA");
            Screen.Set("Seleccione un Usuario", "JUAN PEREZ");

            // Only a complete choice opens the user page.
            Assert.Contains("Regional: COCHABAMBA - Usuario: JUAN PEREZ", Screen.Tap("Ingresar"));
            var juan = ((List<Personal>)Data.GetPersonalesByRegional(2).Result).Single();
            // COCHABAMBA is regional 2, and the session stores the id of the one user listed
            // there, not an admin flag.
            Assert.Equal((2, juan.IdPersonal, false), (Stored.IdRegional, Stored.IdPersonal, Stored.IsAdmin));
        }

        [Fact]
        public void AdminLoginChecksRegionalAndPasswordThenOpensTheAdminMenu()
        {
            Start();
            Screen.Tap("Ingresar como Adminstrador");
            Screen.Tap("Ingresar");
            Told("Seleccione una Regional");
            Screen.Set("Seleccione una Regional", "ORURO");
            Screen.Tap("Ingresar");
            Told("Introduzca la Contraseña");
            // The entry masks its text with one asterisk for each character: twelve for the twelve
            // typed here.
            Assert.Contains("entry \"Introduzca Contraseña\" = ************" + Environment.NewLine, Screen.Set("Introduzca Contraseña", "voltaria2020"));
            Screen.Tap("Ingresar");
            Told("Contraseña incorrecta");
            Assert.Contains("== Administrador ==", Screen.Text);
            // A wrong password keeps the login page open and stores no session.
            Assert.False(Data.GetDatoInicial().IsSuccess);

            Screen.Set("Introduzca Contraseña", App.PasswordAdmin);
            Assert.Contains("Regional: ORURO - Usuario: ADMINISTRADOR", Screen.Tap("Ingresar"));
            // ORURO is stored as regional 4, and the admin session always uses personal 1.
            Assert.Equal((4, 1, true), (Stored.IdRegional, Stored.IdPersonal, Stored.IsAdmin));
            var menu = Screen.Menu();
            Assert.Contains("row \"Regionales\"", menu);
            Assert.DoesNotContain("Ingresar como Administrador", menu);
        }

        [Fact]
        public void VolverGoesBackToWhereTheLoginWasOpened()
        {
            Start();
            Screen.Tap("Ingresar como Adminstrador");
            Assert.Contains("== Inicio ==", Screen.Tap("Volver"));

            Session(false);
            Assert.DoesNotContain("Regionales", Screen.Menu());
            // A user session reaches the login from the menu, so Volver must return to the user
            // page rather than to Inicio.
            Assert.Contains("== Administrador ==", Screen.Tap("Ingresar como Administrador"));
            Assert.Contains("== Telvarex ==", Screen.Tap("Volver"));
        }

        [Fact]
        public void EachPageOfTheAdminMenuOpens()
        {
            Session(true);
            // Only entries whose page name ends in "Page" open a page; the other menu entries run
            // confirmed actions.
            var pages = MainViewModel.GetInstance().Menus.Where(m => m.PageName.EndsWith("Page")).ToList();
            Assert.Equal(8, pages.Count);
            foreach (var entry in pages)
            {
                Menu(entry.Title);
                while (Screen.Dialog != null) Screen.Answer("NO");
                Assert.Equal(entry.PageName, App.Navigator.CurrentPage.GetType().Name);
                Screen.Back();
            }
        }

        [Fact]
        public void CloseSessionDeletesTheSessionAndShowsInicio()
        {
            Session(false);
            Menu("Cambiar Usuario y Regional");
            Assert.Contains("== Inicio ==", Screen.Answer("SI"));
            Assert.False(Data.GetDatoInicial().IsSuccess);
        }

        [Fact]
        public void ResetOTDeletesEveryOrderAndRecord()
        {
            Session(false);
            AddOrder();
            Menu("Vaciar Órdenes de Trabajo");
            Screen.Answer("SI");
            // Emptying the orders asks twice, and both answers must be SI.
            Screen.Answer("SI");
            Assert.Contains("Se vació", Screen.Dialog);
            var screen = Screen.Answer("Aceptar");
            Assert.Contains("== Telvarex ==", screen);
            Assert.DoesNotContain("OT-RC-LIN-14", screen);
            Assert.False(Data.GetOrdenTrabajos().IsSuccess);
            Assert.False(RecordStored);
        }

        [Fact]
        public void ResetDBEmptiesAndSeedsEveryTable()
        {
            Session(true);
            AddOrder();
            Data.InsertRegional(new RegionalRealm { Nombre = "PANDO", Sigla = "RP" });
            Menu("Resetear Base de Datos");
            Screen.Answer("SI");
            // The reset leaves only the four seeded regionals, so the PANDO entry added above is
            // gone.
            Assert.Contains("(BENI | COCHABAMBA | LA PAZ | ORURO)", Screen.Answer("Aceptar"));
            Assert.Contains("== Inicio ==", Screen.Text);
            Assert.False(Data.GetOrdenTrabajos().IsSuccess);
            Assert.False(RecordStored);
            Assert.False(Data.GetDatoInicial().IsSuccess);
            // With no stored session, a fresh start opens Inicio.
            Assert.Contains("== Inicio ==", Start());
        }

        [Fact]
        public void NoToAConfirmationChangesNothing()
        {
            Session(false);
            AddOrder();
            // The number is how many SI answers come before the final NO; the order reset is
            // declined once at each of its two questions.
            foreach (var (entry, yes) in new[] { ("Vaciar Órdenes de Trabajo", 0), ("Vaciar Órdenes de Trabajo", 1), ("Resetear Base de Datos", 0), ("Cambiar Usuario y Regional", 0), ("Salir", 0) })
            {
                Menu(entry);
                for (int i = 0; i < yes; i++) Screen.Answer("SI");
                Assert.Contains("== Telvarex ==", Screen.Answer("NO"));
            }
            Assert.True(Data.GetOrdenTrabajos().IsSuccess);
            Assert.True(RecordStored);
            Assert.True(Data.GetDatoInicial().IsSuccess);
        }

        [Fact]
        public void SalirEndsTheProcess()
        {
            // The host runs as its own process, so the database and session are prepared directly,
            // without Start.
            Data.InitialDataBase();
            Data.InsertDatoInicial(new DatoInicialRealm { IdRegional = 2, IdPersonal = 1, IsAdmin = false });
            // The host reads its data from the test's home folder, set through CYLANO_HOME.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CylaNo.Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["CYLANO_HOME"] = Home;
            using (var host = Process.Start(start))
            {
                try
                {
                    // Reads the output concurrently so that a full output pipe cannot block the
                    // host before it exits.
                    var output = host.StandardOutput.ReadToEndAsync();
                    // The input stays open: only the app itself can end the process.
                    host.StandardInput.Write("menu\ntap 6\nSI\n");
                    host.StandardInput.Flush();
                    // Fails if the app has not ended the process within 60 seconds.
                    Assert.True(host.WaitForExit(60000));
                    Assert.Contains("¿Esta seguro en Salir", output.Result);
                }
                finally
                {
                    // Kills a host that is still running, so a failed test leaves no process
                    // behind.
                    if (!host.HasExited) host.Kill();
                }
            }
        }

        [Fact]
        public void AyudaOpensTheHelpAndCerrarClosesIt()
        {
            Session(false);
            Assert.Contains("Trabajos Pendientes", Screen.Tap("Ayuda"));
            Assert.Contains("== Telvarex ==", Screen.Tap("Cerrar"));
        }
    }
}
