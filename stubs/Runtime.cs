// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): the host program in this folder reads these.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Marks a static method as a command the host runs by its global name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    /// <summary>A class the host creates and initializes when it loads the plug-in.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
