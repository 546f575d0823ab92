using System;
using System.IO;
using CylaNo.Data;
using Phone;

namespace CylaNo.Tests
{
    /// <summary>
    /// Each test starts from an empty data folder of its own; Start runs the app as the host does.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string Home = Path.Combine(Path.GetTempPath(), "cylano-test-" + Guid.NewGuid().ToString("N"));
        protected readonly DataAccess Data = new DataAccess();

        protected AppTest() => Environment.SetEnvironmentVariable("CYLANO_HOME", Home);

        protected string Start() => Host.Program.Start();

        protected static string Text => Screen.Text;

        public virtual void Dispose()
        {
            if (Directory.Exists(Home)) Directory.Delete(Home, true);
        }
    }
}
