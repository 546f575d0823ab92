/*
 * Registers sixteen Realm model classes from CylaNo.Models with Realm's default schema through one
 * static Initialize method.
 */
using System.Runtime.CompilerServices;

using Realms;

internal class RealmModuleInitializer
{
    public static void Initialize()
    {
        // All types go in one array in a single call, so a new Realm model class must be added to
        // this array or this call will not register it.
        Realms.Schema.RealmSchema.AddDefaultTypes(new[] { typeof(CylaNo.Models.FichaTecnicaCadenaRealm), typeof(CylaNo.Models.ParametroCadenaRealm), typeof(CylaNo.Models.SubParametroCadenaRealm), typeof(CylaNo.Models.TipoCadenaRealm), typeof(CylaNo.Models.ComponenteRealm), typeof(CylaNo.Models.DatoInicialRealm), typeof(CylaNo.Models.EstadoTrabajoRealm), typeof(CylaNo.Models.FichaTecnicaGeneralRealm), typeof(CylaNo.Models.LineaRealm), typeof(CylaNo.Models.ListaRealm), typeof(CylaNo.Models.OrdenTrabajoRealm), typeof(CylaNo.Models.PersonalRealm), typeof(CylaNo.Models.RegionalRealm), typeof(CylaNo.Models.TipoEstructuraRealm), typeof(CylaNo.Models.TipoInspeccionRealm), typeof(CylaNo.Models.VanoRealm) });
    }
}
