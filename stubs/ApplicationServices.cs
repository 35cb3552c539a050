// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): one document with one
// in-memory database; the host program in this folder raises the events.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        static readonly Dictionary<string, object> systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static event EventHandler BeginQuit;

        public static event BeginDoubleClickEventHandler BeginDoubleClick;

        public static void SetSystemVariable(string name, object value)
        {
            // This stub stores any name and value, unlike AutoCAD, which rejects an unknown
            // variable or a value of the wrong type.
            systemVariables[name] = value;
        }

        internal static void RaiseBeginQuit() => BeginQuit?.Invoke(null, EventArgs.Empty);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Editor Editor { get; } = new Editor();
        public Database Database { get; } = new Database();

        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;

        internal void RaiseCommandEnded() => CommandEnded?.Invoke(this, new CommandEventArgs());
        internal void RaiseCommandFailed() => CommandFailed?.Invoke(this, new CommandEventArgs());
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();

        public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;
        public event DocumentCollectionEventHandler DocumentActivated;

        internal void RaiseDocumentLockModeChanged(DocumentLockModeChangedEventArgs e) => DocumentLockModeChanged?.Invoke(this, e);
    }

    public class DocumentLockModeChangedEventArgs : EventArgs
    {
        public DocumentLockModeChangedEventArgs(string globalCommandName)
        {
            GlobalCommandName = globalCommandName;
        }

        public string GlobalCommandName { get; }
        internal bool IsVetoed { get; private set; }

        /// <summary>Stops the host from running the command that is starting.</summary>
        public void Veto() => IsVetoed = true;
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
    }

    public class CommandEventArgs : EventArgs
    {
    }

    public class BeginDoubleClickEventArgs : EventArgs
    {
    }

    public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public delegate void BeginDoubleClickEventHandler(object sender, BeginDoubleClickEventArgs e);
}
