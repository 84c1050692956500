// A plain stand-in for the AutoCAD host's API, with only what the plug-in, tests and example call.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public class CommandMethodAttribute : Attribute
    {
        /// <summary>
        /// This stub drops globalName, so no command is registered under it; in AutoCAD the
        /// attribute gives the name the host registers the command under.
        /// </summary>
        public CommandMethodAttribute(string globalName)
        {
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; } = new Document();
    }

    public class Document
    {
        public Database Database { get; } = new Database();
        public Editor Editor => new Editor(Database);
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public readonly record struct Point3d(double X, double Y, double Z);
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public readonly record struct ObjectId(DBObject Target);

    public class DBObject
    {
    }

    public class Database
    {
        public BlockTableRecord ModelSpace { get; } = new BlockTableRecord();
        public ObjectId BlockTableId => new ObjectId(new BlockTable(ModelSpace));
        public ObjectId Textstyle { get; } = new ObjectId(new DBObject());
        public TransactionManager TransactionManager => new TransactionManager(ModelSpace);
    }

    public class TransactionManager(BlockTableRecord space)
    {
        public Transaction StartTransaction() => new Transaction(space);
    }

    public class Transaction(BlockTableRecord space) : IDisposable
    {
        private readonly int count = space.Entities.Count;
        private bool committed;

        /// <summary>
        /// The open mode is ignored and the stored object comes back as it is, while AutoCAD opens
        /// the object for read or write as asked.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Target;

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Commit() => committed = true;

        // Uncommitted, it takes out what was appended while it was open.
        public void Dispose() => space.Entities.RemoveRange(count, committed ? 0 : space.Entities.Count - count);
    }

    public class BlockTable(BlockTableRecord modelSpace) : DBObject
    {
        public ObjectId this[string name] => new ObjectId(name == BlockTableRecord.ModelSpace ? modelSpace : null);
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        public List<DBObject> Entities { get; } = new List<DBObject>();
        public void AppendEntity(DBObject entity) => Entities.Add(entity);
    }

    // Only polylines are drawn, so a curve's closest point is its nearest vertex.
    public class Curve : DBObject
    {
        private protected readonly List<Point3d> vertices = new List<Point3d>();

        /// <summary>
        /// This stub ignores extend, while in AutoCAD true lets the point fall on the curve's
        /// extension.
        /// </summary>
        public Point3d GetClosestPointTo(Point3d p, bool extend) =>
            vertices.MinBy(v => Math.Pow(v.X - p.X, 2) + Math.Pow(v.Y - p.Y, 2) + Math.Pow(v.Z - p.Z, 2));
    }

    public class Polyline : Curve
    {
        public int NumberOfVertices => vertices.Count;
        public Point3d GetPoint3dAt(int index) => vertices[index];
        /// <summary>
        /// Takes a Point3d and no bulge or widths, unlike AutoCAD's Polyline, which takes a
        /// Point2d, a bulge and start and end widths.
        /// </summary>
        public void AddVertexAt(int index, Point3d point) => vertices.Insert(index, point);
    }

    public class DBText : DBObject
    {
        public Point3d Position;
        public string TextString;
        public ObjectId TextStyleId;
        public double Height;
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// There are only two statuses here, while AutoCAD's PromptStatus also has None, Error, Keyword
    /// and others.
    /// </summary>
    public enum PromptStatus { OK, Cancel }

    public record PromptEntityResult(PromptStatus Status, ObjectId ObjectId);

    public record PromptDoubleResult(PromptStatus Status, double Value);

    public class PromptEntityOptions(string message)
    {
        internal string Message => message;
        internal string RejectMessage;
        internal List<Type> Allowed = new List<Type>();
        public void SetRejectMessage(string message) => RejectMessage = message;
        // Derived classes pass too.
        public void AddAllowedClass(Type type, bool derived) => Allowed.Add(type);
    }

    public class PromptDoubleOptions(string message)
    {
        internal string Message => message;
        public bool AllowNegative;
        public bool AllowZero;
        public double DefaultValue;
    }

    public class Editor(Database database)
    {
        public void WriteMessage(string message) => Console.Write(message);

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                Console.Write(options.Message + " ");
                string line = Console.ReadLine();
                if (string.IsNullOrWhiteSpace(line)) return new PromptEntityResult(PromptStatus.Cancel, default);
                // An entity is picked by its number, from 1.
                DBObject e = int.TryParse(line, out int n) ? database.ModelSpace.Entities.ElementAtOrDefault(n - 1) : null;
                if (options.Allowed.Exists(t => t.IsInstanceOfType(e))) return new PromptEntityResult(PromptStatus.OK, new ObjectId(e));
                Console.Write(options.RejectMessage);
            }
        }

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            while (true)
            {
                Console.Write(options.Message + " <" + options.DefaultValue + ">: ");
                string line = Console.ReadLine();
                if (line == null) return new PromptDoubleResult(PromptStatus.Cancel, 0);
                double value = options.DefaultValue;
                if (line.Trim() == "" || (double.TryParse(line, out value) && (value > 0 || (value == 0 ? options.AllowZero : options.AllowNegative))))
                {
                    return new PromptDoubleResult(PromptStatus.OK, value);
                }
                Console.Write("\nNeeds a number that is allowed here.");
            }
        }
    }
}
