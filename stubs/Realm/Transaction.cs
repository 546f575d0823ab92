// Stand-in for the Realm database package: the write transaction returned by Realm.BeginWrite.
// Commit saves the instance's changes to its file; Rollback, or Dispose without Commit, discards them.
using System;

namespace Realms
{
    /// <summary>An open write transaction on one <see cref="Realm"/> instance.</summary>
    public class Transaction : IDisposable
    {
        private Realm realm;

        internal Transaction(Realm realm)
        {
            this.realm = realm;
        }

        /// <summary>Saves every change made since BeginWrite.</summary>
        public void Commit()
        {
            // If saving fails the transaction stays open, so the caller can still roll it back.
            Open().CommitTransaction();
            realm = null;
        }

        /// <summary>Discards every change made since BeginWrite.</summary>
        public void Rollback()
        {
            var open = Open();
            realm = null;
            open.RollbackTransaction();
        }

        /// <summary>Rolls back when neither Commit nor Rollback was called; otherwise does nothing.</summary>
        public void Dispose()
        {
            if (realm != null)
            {
                Rollback();
            }
        }

        private Realm Open()
        {
            if (realm == null)
            {
                throw new InvalidOperationException("La transacción ya terminó (Commit o Rollback).");
            }
            return realm;
        }
    }
}
