/*
 * Checks that starting with an empty data folder opens Inicio with its regional picker and login
 * button.
 */
using Xunit;

namespace CylaNo.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void EmptyDataFolderShowsInicio()
        {
            var screen = Start();
            Assert.Contains("== Inicio ==", screen);
            Assert.Contains("picker \"Seleccione una Regional\"", screen);
            Assert.Contains("button \"Ingresar\"", screen);
        }
    }
}
