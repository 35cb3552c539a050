// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): the command line is the console.
using System;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Cancel }

    public class Editor
    {
        SelectionSet implied;

        public void WriteMessage(string message) => Console.Write(message);

        /// <summary>Gives what SetImpliedSelection set; OK only when something is selected.</summary>
        public PromptSelectionResult SelectImplied()
        {
            bool selected = implied != null && implied.GetObjectIds().Length > 0;
            return new PromptSelectionResult(selected ? PromptStatus.OK : PromptStatus.Cancel, implied);
        }

        public void SetImpliedSelection(SelectionSet selectionSet) => implied = selectionSet;

        /// <summary>Reads a point typed as x,y,z; an empty or unreadable line answers Cancel.</summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            Console.Write(options.Message);
            string[] parts = (Console.ReadLine() ?? "").Split(',');
            double[] xyz = new double[3];
            if (parts.Length != 3) return new PromptPointResult(PromptStatus.Cancel, new Point3d());
            for (int i = 0; i < 3; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]))
                    return new PromptPointResult(PromptStatus.Cancel, new Point3d());
            }
            return new PromptPointResult(PromptStatus.OK, new Point3d(xyz[0], xyz[1], xyz[2]));
        }
    }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class PromptPointResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public Point3d Value { get; }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectionSet : IDisposable
    {
        readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public ObjectId[] GetObjectIds() => ids;

        public void Dispose()
        {
        }
    }
}
