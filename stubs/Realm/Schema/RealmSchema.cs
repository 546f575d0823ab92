// Stand-in for the Realm database package: RealmSchema.AddDefaultTypes, which limits the model
// types a Realm may store. Until it is called, any RealmObject type may be stored.
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    /// <summary>The set of model types that may be stored.</summary>
    public static class RealmSchema
    {
        private static readonly object Gate = new object();
        private static HashSet<Type> allowed;

        /// <summary>Adds types to the schema; from then on only listed types may be stored.</summary>
        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            if (types == null)
            {
                throw new ArgumentNullException(nameof(types));
            }
            lock (Gate)
            {
                var set = allowed == null ? new HashSet<Type>() : new HashSet<Type>(allowed);
                set.UnionWith(types);
                allowed = set;
            }
        }

        internal static bool Allows(Type type)
        {
            var set = allowed;
            return set == null || set.Contains(type);
        }
    }
}
