/*
 * Wires the plugin into AutoCAD and provides two commands. The Bind methods attach handlers from
 * EventHandlerFun to document-manager, document, database and application events. They also
 * install keyboard and mouse hooks kept in Comm, so those handlers can switch the keyboard input
 * language as commands start and finish. SheZhi_Tc opens a settings dialog. WenZi_Tc shows a text
 * dialog and, when Comm.wzkWenZi_State is set after it closes, asks for a point and adds a DBText
 * there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;
using Ext = InputMethod.CadExtensions;

namespace InputMethod
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class CADCommand
    {
        /// <summary>
        /// Runs LicenseManager.Validate once, before any Bind method or command of this class can
        /// execute; a failed validation throws from the static constructor, which makes the type
        /// unusable.
        /// </summary>
        static CADCommand()
        {
            LicenseManager.Validate(typeof(CADCommand));
        }

        /// <summary>
        /// 注册文档管理器的域的修改命令的以及AutoCAD应用程序的退出前事件
        /// </summary>
        public static void BindShuRuFa()
        {
            var dm = Application.DocumentManager;
            // Only the document active at call time gets the CommandEnded, CommandCancelled and
            // CommandFailed handlers; documents opened later do not.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // DocumentLockModeChanged and DocumentActivated are raised by the document collection,
            // so they cover every open document.
            dm.DocumentLockModeChanged += new DocumentLockModeChangedEventHandler(EventHandlerFun.dm_DocumentLockModeChanged_ChangeInputLanguage);
            dm.DocumentActivated += new DocumentCollectionEventHandler(EventHandlerFun.dm_DocumentCollection_SetEnglishLanguage);
            doc.CommandEnded += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);
            doc.CommandCancelled += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);
            doc.CommandFailed += new CommandEventHandler(EventHandlerFun.doc_CommandEvent_SetEnglishLanguage);
            // BeginQuit lets AcadApp_BeginQuit_Clean remove the hooks that the other Bind methods
            // install.
            Application.BeginQuit += new EventHandler(EventHandlerFun.AcadApp_BeginQuit_Clean);
        }

        public static void BindKeyboardHook_Esc_SetEnglishLanguage_Event()
        {
            // The hook is stored in Comm so the quit handler can reach it; calling this again
            // replaces the stored reference.
            Comm.Keyboardhook = new KeyboardHook();
            Comm.Keyboardhook.SetKeyboardHook();
            Comm.Keyboardhook.OnKeyDownEvent += new KeyEventHandler(EventHandlerFun.KeyboardHook_Esc_SetEnglishLanguage);
        }

        public static void BindMouseHook_DbClick_TZWZ()
        {

            Comm.Mousehook = new MouseHook();
            Comm.Mousehook.SetMouseHook();
            Comm.Mousehook.OnMouseDbClick_TZWZ += new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_TZWZ);
        }

        public static void UnBindMouseHook_DbClick_TZWZ()
        {
            // Unhooks first, then detaches the handler; Comm.Mousehook is used directly, so
            // BindMouseHook_DbClick_TZWZ must have run before this.
            Comm.Mousehook.UnMouseHook();
            Comm.Mousehook.OnMouseDbClick_TZWZ -= new MouseEventHandler(EventHandlerFun.MouseHook_DbClick_TZWZ);
        }

        /// <summary>
        /// 注册CAD应用程序双击实体后进行操作
        /// </summary>
        public static void BindBeginDoubleClick_DoSomething()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            // Application-wide event, not tied to the document read above.
            Application.BeginDoubleClick += new BeginDoubleClickEventHandler(EventHandlerFun.AcadApp_BeginDoubleClick_DoSomething);//注册事件
            ed.WriteMessage("\n已注册cad应用程序中所有被双击过的实体被打开时，都进行操作！\n");
        }
        /// <summary>
        /// 注册ObjectOpenedForModify事件操作
        /// </summary>
        public static void BindOpenedForModify_DoSomething()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            /*ObjectOpenedForModify事件*/
            db.ObjectOpenedForModify += new ObjectEventHandler(EventHandlerFun.object_OpenedForModify);
            // Both handlers are bound to the active document's database only.
            db.WblockNotice += new WblockNoticeEventHandler(EventHandlerFun.object_WblockNotice);
            ed.WriteMessage("\n已注册ObjectOpenedForModify事件！\n");
        }

        /// <summary>
        /// 输入法设置
        /// </summary>
        [CommandMethod("SheZhi_Tc")]
        public static void SheZhiShuRuFa()
        {
            // Shown modally, so the command returns only after the settings dialog closes.
            InputMethodSettingsForm SrfSz = new InputMethodSettingsForm();
            SrfSz.StartPosition = FormStartPosition.CenterScreen;
            SrfSz.ShowDialog();
        }

        /// <summary>
        /// 弹出文字设置窗口
        /// </summary>
        [CommandMethod("WenZi_Tc")]
        public static void WenZi_Tc()
        {
            // Does nothing when src.ShuRuFa.Flag is false; otherwise switches to Chinese input
            // before the dialog, and both normal exits below switch back to English.
            if (!src.ShuRuFa.Flag) return;
            Ext.SetChineseLanguage();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            //提示用户输入文字放置点
            Point3d insertPt;
            // The transaction spans the dialog and the point prompt, and it is committed after
            // AddDBText on the confirmed path.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                TextInputForm BZ = new TextInputForm();
                BZ.StartPosition = FormStartPosition.CenterScreen;
                BZ.Text = "插入文字";
                BZ.ShowDialog();
                // Nothing but the modal TextInputForm runs between showing the dialog and this
                // test, so its result reaches this code through Comm.wzkWenZi_State and
                // Comm.wzkWenZi_InPutText.
                if (Comm.wzkWenZi_State)
                {
                    PromptPointOptions ppo = new PromptPointOptions("\n请点击文字放置位置！");
                    PromptPointResult ppr = doc.Editor.GetPoint(ppo);
                    // On Cancel the method returns inside the using block, so the transaction is
                    // disposed uncommitted; the state is cleared and the keyboard switched back to
                    // English first, as below.
                    if (ppr.Status == PromptStatus.Cancel)
                    {
                        Comm.wzkWenZi_State = false;
                        Ext.SetEnglishLanguage();
                        return;
                    }
                    insertPt = ppr.Value;
                    ObjectId id = ObjectId.Null;
                    // The text content is Comm.wzkWenZi_InPutText placed at insertPt; every other
                    // argument is fixed for each call.
                    id = ExtDatabase.AddDBText(db, Comm.wzkWenZi_InPutText, "Standard", 300, AttachmentPoint.BottomLeft, 0, 0,
                        insertPt, eTextStyleName.Standard.ToString(), 0.7);
                    ed.WriteMessage("\n插入文本已完成！！\n");
                }
                tr.Commit();
            }
            // Clears the flag so a later call, or the CHPROP text edit, does not see a stale
            // confirmation.
            Comm.wzkWenZi_State = false;
            Ext.SetEnglishLanguage();
        }
    }
}
