// Stand-in for the Realm database package: the Realm class, a small embedded store. Each database is
// one JSON file (type name -> rows in insertion order) in the app's data folder, re-read when an
// instance opens and at each BeginWrite, and rewritten atomically on each commit. Several instances
// may be open on one file at once; none holds a lock on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Schema;

namespace Realms
{
    /// <summary>An open instance of the store kept in one file.</summary>
    public class Realm : IDisposable
    {
        private static readonly object FileGate = new object();
        private static readonly JsonSerializer Serializer = JsonSerializer.CreateDefault();

        private readonly string path;
        private readonly Dictionary<Type, List<RealmObject>> tables = new Dictionary<Type, List<RealmObject>>();
        private JObject stored;
        private Transaction transaction;
        private bool disposed;

        private Realm(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Opens the store at <paramref name="path"/>. A relative path is taken inside the data folder:
        /// the setting CYLANO_HOME, else ~/CylaNo.
        /// </summary>
        public static Realm GetInstance(string path)
        {
            var realm = new Realm(ResolvePath(path));
            realm.Refresh();
            return realm;
        }

        /// <summary>The rows of <typeparamref name="T"/> in insertion order, as of each enumeration.</summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            ThrowIfDisposed();
            return Rows<T>().AsQueryable();
        }

        /// <summary>The row of <typeparamref name="T"/> with this primary key, or null.</summary>
        public T Find<T>(long primaryKey) where T : RealmObject
        {
            ThrowIfDisposed();
            var key = KeyProperty(typeof(T));
            return (T)Table(typeof(T)).FirstOrDefault(row => KeyOf(key, row) == primaryKey);
        }

        /// <summary>Runs <paramref name="action"/> in a write transaction and commits it; on an exception rolls back and rethrows.</summary>
        public void Write(Action action)
        {
            using (var write = BeginWrite())
            {
                action();
                write.Commit();
            }
        }

        /// <summary>
        /// Stores <paramref name="obj"/>. An existing row with the same primary key is replaced when
        /// <paramref name="update"/> is true and refused otherwise.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            RequireWrite();
            var type = obj.GetType();
            if (!RealmSchema.Allows(type))
            {
                throw new InvalidOperationException($"El tipo {type.Name} no está en el esquema de la base de datos.");
            }
            var key = KeyProperty(type);
            var table = Table(type);
            var value = KeyOf(key, obj);
            var index = table.FindIndex(row => KeyOf(key, row) == value);
            if (index < 0)
            {
                table.Add(obj);
            }
            else if (!ReferenceEquals(table[index], obj))
            {
                if (!update)
                {
                    throw new InvalidOperationException(
                        $"No se puede agregar {type.Name}: ya existe un registro con la clave primaria {key.Name} = {value}.");
                }
                table[index] = obj;
            }
            return obj;
        }

        /// <summary>Deletes the row whose primary key is that of <paramref name="obj"/>.</summary>
        public void Remove(RealmObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            RequireWrite();
            var type = obj.GetType();
            var key = KeyProperty(type);
            var value = KeyOf(key, obj);
            var table = Table(type);
            var index = table.FindIndex(row => KeyOf(key, row) == value);
            if (index < 0)
            {
                throw new InvalidOperationException(
                    $"No se puede eliminar {type.Name}: no existe un registro con la clave primaria {key.Name} = {value}.");
            }
            table.RemoveAt(index);
        }

        /// <summary>Deletes every row of <typeparamref name="T"/>.</summary>
        public void RemoveAll<T>() where T : RealmObject
        {
            RequireWrite();
            tables[typeof(T)] = new List<RealmObject>();
        }

        /// <summary>Opens a write transaction, after reading the latest committed state of the file.</summary>
        public Transaction BeginWrite()
        {
            ThrowIfDisposed();
            if (transaction != null)
            {
                throw new InvalidOperationException("Ya hay una transacción de escritura abierta en esta instancia.");
            }
            Refresh();
            transaction = new Transaction(this);
            return transaction;
        }

        /// <summary>Closes the instance, rolling back a transaction left open.</summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            transaction?.Dispose();
            tables.Clear();
            disposed = true;
        }

        internal void CommitTransaction()
        {
            lock (FileGate)
            {
                foreach (var pair in tables)
                {
                    stored[pair.Key.FullName] = JArray.FromObject(pair.Value, Serializer);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var temporary = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                File.WriteAllText(temporary, stored.ToString(Formatting.Indented));
                if (File.Exists(path))
                {
                    File.Replace(temporary, path, null);
                }
                else
                {
                    File.Move(temporary, path);
                }
            }
            transaction = null;
        }

        internal void RollbackTransaction()
        {
            transaction = null;
            Refresh();
        }

        private static string ResolvePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = "default.realm";
            }
            if (Path.IsPathRooted(path))
            {
                return path;
            }
            var home = Environment.GetEnvironmentVariable("CYLANO_HOME");
            if (string.IsNullOrEmpty(home))
            {
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "CylaNo");
            }
            Directory.CreateDirectory(home);
            return Path.GetFullPath(Path.Combine(home, path));
        }

        private static PropertyInfo KeyProperty(Type type)
        {
            var key = type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));
            if (key == null)
            {
                throw new InvalidOperationException($"El tipo {type.Name} no tiene una propiedad [PrimaryKey].");
            }
            return key;
        }

        private static long KeyOf(PropertyInfo key, RealmObject row) => Convert.ToInt64(key.GetValue(row));

        // Re-reads the file. Rows already handed out by this instance are updated in place, so they
        // stay attached; rows no longer in the file drop out of the instance.
        private void Refresh()
        {
            lock (FileGate)
            {
                stored = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            foreach (var type in tables.Keys.ToList())
            {
                tables[type] = Load(type, tables[type]);
            }
        }

        private List<RealmObject> Load(Type type, List<RealmObject> previous)
        {
            var rows = new List<RealmObject>();
            if (!(stored[type.FullName] is JArray array))
            {
                return rows;
            }
            var key = KeyProperty(type);
            var known = previous.ToDictionary(row => KeyOf(key, row));
            foreach (var item in array.Children<JObject>())
            {
                if (known.TryGetValue(item[key.Name].Value<long>(), out var row))
                {
                    using (var reader = item.CreateReader())
                    {
                        Serializer.Populate(reader, row);
                    }
                }
                else
                {
                    row = (RealmObject)item.ToObject(type, Serializer);
                }
                rows.Add(row);
            }
            return rows;
        }

        private List<RealmObject> Table(Type type)
        {
            if (!tables.TryGetValue(type, out var rows))
            {
                rows = Load(type, new List<RealmObject>());
                tables[type] = rows;
            }
            return rows;
        }

        // Copies the table when enumeration starts, so a query sees the rows of that moment and
        // rows may be added or removed while its results are being walked.
        private IEnumerable<T> Rows<T>() where T : RealmObject
        {
            ThrowIfDisposed();
            foreach (var row in Table(typeof(T)).ToArray())
            {
                yield return (T)row;
            }
        }

        private void RequireWrite()
        {
            ThrowIfDisposed();
            if (transaction == null)
            {
                throw new InvalidOperationException("No se puede modificar la base de datos fuera de una transacción de escritura.");
            }
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(Realm), "La instancia de Realm ya fue cerrada.");
            }
        }
    }
}
