// Plain stand-in for the CAD host: the API src/ calls, on a drawing in memory, and a host program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Geometry
{
    // src/ imports it; a namespace needs a type to exist.
    internal class Unused { }
}

namespace Autodesk.AutoCAD.Runtime
{
    public class CommandMethodAttribute : Attribute
    {
        public string GlobalName;

        public CommandMethodAttribute(string globalName) => GlobalName = globalName;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentManager DocumentManager = new DocumentManager();
    }

    public class DocumentManager
    {
        public Document MdiActiveDocument;
    }

    public class Document
    {
        public Database Database;
        public Editor Editor = new Editor();
    }

    public class Editor
    {
        public void WriteMessage(string message) => Console.Write(message);
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead }

    public struct ObjectId
    {
        internal DBObject Target;
    }

    public class DBObject : IDisposable
    {
        public void UpgradeOpen() { }

        public void Dispose() { }
    }

    public class Entity : DBObject
    {
        public bool Visible = true;
    }

    public class BlockTable : DBObject
    {
        internal Dictionary<string, ObjectId> Records = new Dictionary<string, ObjectId>();

        public ObjectId this[string name] => Records[name];
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        internal List<ObjectId> Ids = new List<ObjectId>();

        public List<ObjectId>.Enumerator GetEnumerator() => Ids.GetEnumerator();
    }

    public class Database
    {
        public ObjectId BlockTableId;
        public TransactionManager TransactionManager = new TransactionManager();
        BlockTableRecord modelSpace = new BlockTableRecord();

        public Database()
        {
            BlockTable table = new BlockTable();
            table.Records[BlockTableRecord.ModelSpace] = new ObjectId { Target = modelSpace };
            BlockTableId = new ObjectId { Target = table };
        }

        public ObjectId AddToModelSpace(DBObject obj)
        {
            ObjectId id = new ObjectId { Target = obj };
            modelSpace.Ids.Add(id);
            return id;
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    public class Transaction : IDisposable
    {
        /// <summary>
        /// Returns the object whatever mode is asked, and UpgradeOpen does nothing, so an object
        /// opened ForRead can be changed here; AutoCAD throws on such a change unless the object is
        /// open for write.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Target;

        /// <summary>
        /// Commit and Dispose do nothing, so changes stay even if the transaction is never
        /// committed, unlike AutoCAD, where disposing an uncommitted transaction aborts its
        /// changes.
        /// </summary>
        public void Commit() { }

        public void Dispose() { }
    }
}

// Host.exe <plug-in dll> <command> [0|1 ...]: a hidden (0) or visible (1) entity each.
public static class Host
{
    public static void Main(string[] args)
    {
        Database db = new Database();
        List<Entity> entities = args.Skip(2).Select(a => new Entity { Visible = a == "1" }).ToList();
        entities.ForEach(e => db.AddToModelSpace(e));
        Application.DocumentManager.MdiActiveDocument = new Document { Database = db };
        Assembly.LoadFrom(args[0]).GetTypes().SelectMany(t => t.GetMethods())
            .First(m => m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName == args[1]).Invoke(null, null);
        Console.WriteLine("\n" + string.Join(" ", entities.Select(e => e.Visible ? 1 : 0)));
    }
}
