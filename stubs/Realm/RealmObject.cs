// Stand-in for the Realm database package: RealmObject, the base class of every stored model.
// Here it is a plain class; the store persists its public int, string and bool properties.
namespace Realms
{
    /// <summary>Base class of the models kept in a <see cref="Realm"/>.</summary>
    public class RealmObject
    {
    }
}
