using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using InputMethod;
using Xunit;

// The licence provider keeps one guard for the check in progress; the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InputMethod.Tests
{
    public class LicenceCheckTests
    {
        /// <summary>
        /// Each entry is one way into the plug-in: its start-up, a command by its global name, or
        /// an event handler called directly with arguments like the ones the host passes.
        /// </summary>
        static readonly Dictionary<string, Action> jobs = new Dictionary<string, Action>
        {
            ["start"] = () => new Init().Initialize(),
            ["SheZhi_Tc"] = () => RunCommand("SheZhi_Tc"),
            ["WenZi_Tc"] = () => RunCommand("WenZi_Tc"),
            ["ReadConfigFile_Tc"] = () => RunCommand("ReadConfigFile_Tc"),
            ["WriteConfigFile_Tc"] = () => RunCommand("WriteConfigFile_Tc"),
            ["GetHardID_TC"] = () => RunCommand("GetHardID_TC"),
            ["command start"] = () => EventHandlerFun.dm_DocumentLockModeChanged_ChangeInputLanguage(null, new DocumentLockModeChangedEventArgs("_CHPROP")),
            ["command end"] = () => EventHandlerFun.doc_CommandEvent_SetEnglishLanguage(null, new CommandEventArgs()),
            ["Escape"] = () => EventHandlerFun.KeyboardHook_Esc_SetEnglishLanguage(null, new KeyEventArgs(Keys.Escape)),
            ["double-click"] = () => EventHandlerFun.MouseHook_DbClick_TZWZ(null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)),
        };

        /// <summary>
        /// Every key becomes one theory case, so a new entry here is tested with no other change.
        /// </summary>
        public static IEnumerable<object[]> Jobs => jobs.Keys.Select(name => new object[] { name });

        /// <summary>Runs the static method whose [CommandMethod] name matches, as the host does.</summary>
        static void RunCommand(string name)
        {
            // Single throws when no method or more than one method carries the name. That
            // exception is not a LicenseException, so a renamed or duplicated command fails the
            // test.
            MethodInfo command = typeof(Init).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Single(m => string.Equals(m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName, name, StringComparison.OrdinalIgnoreCase));
            command.Invoke(null, null);
        }

        [Theory]
        [MemberData(nameof(Jobs))]
        public void Every_job_ends_at_the_licence_check(string job)
        {
            // The licence exception may come bare or wrapped, as Invoke wraps it in
            // TargetInvocationException, so the whole inner chain is searched below.
            Exception thrown = Record.Exception(jobs[job]);

            Assert.NotNull(thrown);
            var chain = new List<Exception>();
            for (Exception e = thrown; e != null; e = e.InnerException) chain.Add(e);
            Assert.Contains(chain, e => e is LicenseException);
        }
    }
}
