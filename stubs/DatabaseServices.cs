// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices: a drawing holds objects under ids, transactions open them
namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead
    }

    // Any object held in a drawing
    public class DBObject
    {
    }

    public readonly record struct ObjectId(Database Database, int Handle)
    {
        public bool IsNull => Database == null;
    }

    // A drawing
    public class Database : IDisposable
    {
        private readonly List<DBObject> objects = new List<DBObject>();

        public event EventHandler DatabaseToBeDestroyed;

        public TransactionManager TransactionManager => new TransactionManager(this);

        // Adds an object to the drawing
        public ObjectId Add(DBObject obj)
        {
            objects.Add(obj);
            return new ObjectId(this, objects.Count);
        }

        internal DBObject Get(ObjectId id) => objects[id.Handle - 1];

        // Closes the drawing
        public void Dispose()
        {
            DatabaseToBeDestroyed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TransactionManager(Database database)
    {
        public Transaction StartTransaction() => new Transaction(database);
    }

    public class Transaction(Database database) : IDisposable
    {
        // Opens an object of this transaction's drawing
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.Database != database)
                throw new InvalidOperationException("The object is not in the transaction's drawing");
            return database.Get(id);
        }

        /// <summary>
        /// Commit keeps nothing in this stub. In AutoCAD, Commit keeps changes, and disposing
        /// without it aborts them.
        /// </summary>
        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
