// Stand-in for the Realm database package: the property attributes the models use.
// [PrimaryKey] marks the one int key of a model; [Preserve] only keeps linkers away and does nothing here.
using System;

namespace Realms
{
    /// <summary>Marks the primary-key property of a <see cref="RealmObject"/>.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>Asks the linker to keep a member; it has no effect on the store.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PreserveAttribute : Attribute
    {
    }
}
