namespace CylaNo.Data
{
    /// <summary>
    /// Nombre de la base de datos local principal (Realm).
    /// </summary>
    public static class Conexion
    {
        public static string miConexion = "CylaNo.realm";
    }
}
