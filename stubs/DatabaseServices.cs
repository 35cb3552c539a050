// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a drawing database held in
// memory. Every object added to it gets an id, and a transaction hands back the object for its id.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct ObjectId
    {
        readonly long handle;

        internal ObjectId(long handle)
        {
            this.handle = handle;
        }

        public static ObjectId Null => new ObjectId();

        public override string ToString() => "(" + handle + ")";
    }

    public enum OpenMode { ForRead, ForWrite }

    public enum AttachmentPoint { BottomLeft }

    public class Database
    {
        readonly Dictionary<ObjectId, DBObject> objects = new Dictionary<ObjectId, DBObject>();

        public Database()
        {
            TransactionManager = new TransactionManager(this);
            LayerTableId = Add(new LayerTable(this));
            LinetypeTableId = Add(new LinetypeTable(this));
            TextStyleTableId = Add(new TextStyleTable(this));
            var blockTable = new BlockTable(this);
            BlockTableId = Add(blockTable);
            blockTable.Add(new BlockTableRecord(this) { Name = BlockTableRecord.ModelSpace });
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }

        public event ObjectEventHandler ObjectOpenedForModify;
        public event WblockNoticeEventHandler WblockNotice;

        internal ObjectId Add(DBObject obj)
        {
            obj.ObjectId = new ObjectId(objects.Count + 1);
            objects.Add(obj.ObjectId, obj);
            return obj.ObjectId;
        }

        internal DBObject Get(ObjectId id) => objects[id];
    }

    public class TransactionManager
    {
        readonly Database database;

        internal TransactionManager(Database database)
        {
            this.database = database;
        }

        public Transaction StartTransaction() => new Transaction(database);
    }

    /// <summary>Changes go straight into the database; Commit and Dispose only end the transaction.</summary>
    public class Transaction : IDisposable
    {
        readonly Database database;

        internal Transaction(Database database)
        {
            this.database = database;
        }

        /// <summary>
        /// The mode is ignored here: nothing opened ForRead is kept from changes, and
        /// ObjectOpenedForModify is never raised, whereas AutoCAD raises it when an object is
        /// opened for write.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => database.Get(id);

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }

    public class DBObject
    {
        public ObjectId ObjectId { get; internal set; }

        /// <summary>
        /// Does nothing in this stub; in AutoCAD it switches an object opened for read to write.
        /// </summary>
        public void UpgradeOpen()
        {
        }

        public void DowngradeOpen()
        {
        }
    }

    public class Entity : DBObject
    {
        public string Layer { get; set; }
    }

    public class DBText : Entity
    {
        public string TextString { get; set; }
        public double Height { get; set; }
        public double Oblique { get; set; }
        public double Rotation { get; set; }
        public AttachmentPoint Justify { get; set; }
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public ObjectId TextStyleId { get; set; }
        public double WidthFactor { get; set; }
    }

    public class Dimension : Entity
    {
        public double Measurement { get; set; }
        public string DimensionText { get; set; }
    }

    /// <summary>A table of named records, each added to the database it belongs to.</summary>
    public class SymbolTable : DBObject
    {
        readonly Database database;
        readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        internal SymbolTable(Database database)
        {
            this.database = database;
        }

        public bool Has(string name) => records.ContainsKey(name);

        public ObjectId Add(SymbolTableRecord record)
        {
            ObjectId id = database.Add(record);
            // A duplicate name throws ArgumentException from the dictionary here, not AutoCAD's
            // own exception type.
            records.Add(record.Name, id);
            return id;
        }

        public ObjectId this[string name] => records[name];
    }

    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class LayerTable : SymbolTable
    {
        internal LayerTable(Database database) : base(database) { }
    }

    public class LinetypeTable : SymbolTable
    {
        internal LinetypeTable(Database database) : base(database) { }
    }

    public class TextStyleTable : SymbolTable
    {
        internal TextStyleTable(Database database) : base(database) { }
    }

    public class BlockTable : SymbolTable
    {
        internal BlockTable(Database database) : base(database) { }
    }

    public class LayerTableRecord : SymbolTableRecord
    {
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string BigFontFileName { get; set; }
        public string FileName { get; set; }
    }

    public class BlockTableRecord : SymbolTableRecord
    {
        readonly Database database;

        internal BlockTableRecord(Database database)
        {
            this.database = database;
        }

        public static string ModelSpace => "*Model_Space";

        public ObjectId AppendEntity(Entity entity) => database.Add(entity);
    }

    public class ObjectEventArgs : EventArgs
    {
    }

    public class WblockNoticeEventArgs : EventArgs
    {
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void WblockNoticeEventHandler(object sender, WblockNoticeEventArgs e);
}
