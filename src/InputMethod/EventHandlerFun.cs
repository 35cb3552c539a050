/*
 * Holds the handlers that CADCommand attaches, mostly to switch the keyboard input language
 * through CadExtensions. Input goes to Chinese when a listed command starts or a single text
 * entity is double-clicked, and back to English on Esc, document activation and command end,
 * cancel or failure. The lock-mode handler also takes over CHPROP on a preselected dimension or
 * single-line text: it vetoes the command and edits the text through a dialog. State is shared
 * through static fields of Comm, such as the last PARTIALREGEN time, the hooks and the dialog
 * text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Microsoft.Win32;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = System.Exception;
using Ext = InputMethod.CadExtensions;

namespace InputMethod
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class EventHandlerFun
    {
        /// <summary>
        /// As in CADCommand, licence validation runs once, before any handler here can execute.
        /// </summary>
        static EventHandlerFun()
        {
            LicenseManager.Validate(typeof(EventHandlerFun));
        }

        /// <summary>
        /// 当系统变量CMDNAMES改变时，执行的动作
        /// </summary>
        public static void dm_DocumentLockModeChanged_ChangeInputLanguage(
            object sender,
            DocumentLockModeChangedEventArgs e
            )
        {
            // Everything is skipped when src.ShuRuFa.Flag is false; otherwise e.GlobalCommandName
            // of the command causing the lock change picks one branch below.
            if (src.ShuRuFa.Flag)
            {
                // Both values are six-digit yyMMdd integers, so ToDay < RedData holds while today
                // is before the registered expiry, as long as both fall in the same century.
                int ToDay = ExtString.ToInt32(DateTime.Now.ToString("yyMMdd"));
                int RedData = ExtString.ToInt32(Comm.Register_ExpirationDate);

                int NowHour = ExtString.ToInt32(DateTime.Now.ToString("HH"));
                String Name = Comm.Register_Name;
                String Tel = Comm.Register_Tel;
                if (ToDay < RedData)
                {
                    Comm.ShuRuFa_NotUsed = 0;
                }
                else
                {
                    // After expiry, ShuRuFa_NotUsed depends on the hour: it is 1 outside 09:00 to
                    // 18:59 (for example hour 8 or 19) and 0 within it; before expiry it is always
                    // 0.
                    if (NowHour < 9 || NowHour > 18)
                    {
                        Comm.ShuRuFa_NotUsed = 1;
                    }
                    else
                    {
                        Comm.ShuRuFa_NotUsed = 0;
                    }
                }

                string CommandName = e.GlobalCommandName.ToUpper();


                if (CommandName == "_CHPROP")//对象属性操作为修改/特性命令时
                {
                    //选择标注对象，设定其属性，当对话框文本框中有值时，为修改标注
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;
                    Editor ed = doc.Editor;
                    Ext.SetChineseLanguage();
                    // Reads the pickfirst set; acSSet is kept so it can be restored as the implied
                    // selection after the edit.
                    PromptSelectionResult Selresult = ed.SelectImplied();
                    SelectionSet acSSet = Selresult.Value;
                    if (Selresult.Status == PromptStatus.OK)
                    {
                        if (Comm.ShuRuFa_SystemInputBox == 0)
                        {

                            // Only the first id is edited even when several objects are
                            // preselected; it is opened for write because its text may change.
                            ObjectId acObjId = Selresult.Value.GetObjectIds()[0];
                            using (Transaction myT = db.TransactionManager.StartTransaction())
                            {
                                Entity acEnt = myT.GetObject(acObjId, OpenMode.ForWrite) as Entity;
                                // Matching DIME in the upper-cased type name catches dimension
                                // classes such as RotatedDimension or AlignedDimension, and only
                                // when Comm.UseDefineDim is set.
                                if (acEnt.GetType().Name.ToUpper().Contains("DIME") &&
                                    Comm.UseDefineDim)//当选中实体的类型名中包含DIME字符串时,且需要替换
                                {
                                    // Vetoing the lock change stops CHPROP from going on, so the
                                    // dialog takes the place of the command's own editing.
                                    e.Veto();
                                    Ext.SetChineseLanguage();
                                    Dimension acEntDim = acEnt as Dimension;
                                    // The measurement is formatted with two decimals, e.g. 12.5
                                    // becomes 12.50; this string prefills the dialog when there is
                                    // no override and is the value compared against below.
                                    string MeasurementDimText = acEntDim.Measurement.ToString("0.00");
                                    string OldDimtext = acEntDim.DimensionText;
                                    // A non-empty DimensionText is an override, so the dialog
                                    // opens with it and SetTextRedColor is called; otherwise it
                                    // opens with the measured string.
                                    if (OldDimtext != "")//假如CAD原标注文字非空白时
                                    {
                                        Comm.wzkBiaoZhu_InPutText = OldDimtext;
                                        MarkTextForm BZ = new MarkTextForm();
                                        BZ.SetTextRedColor();
                                        BZ.StartPosition = FormStartPosition.CenterScreen;
                                        BZ.ShowDialog();
                                    }
                                    else//当CAD原标注空白时
                                    {
                                        Comm.wzkBiaoZhu_InPutText = MeasurementDimText;
                                        MarkTextForm BZ = new MarkTextForm();
                                        BZ.StartPosition = FormStartPosition.CenterScreen;
                                        BZ.ShowDialog();
                                    }
                                    // An empty entry or one equal to the measured string clears
                                    // the override, so the dimension shows its measurement again;
                                    // e.g. measurement 12.5 with input 12.50 gives DimensionText
                                    // "".
                                    if (Comm.wzkBiaoZhu_InPutText != "" && Comm.wzkBiaoZhu_InPutText != MeasurementDimText)
                                        acEntDim.DimensionText = Comm.wzkBiaoZhu_InPutText;
                                    else
                                        acEntDim.DimensionText = "";
                                    Ext.SetEnglishLanguage();
                                }
                                else if (acEnt.GetType().Name.ToUpper() == "DBTEXT")//当选中实体的类型名为DBTEXT时
                                {
                                    // Same veto as the dimension case; the dialog is prefilled
                                    // with the current TextString, and whatever is in
                                    // Comm.wzkWenZi_InPutText afterwards is written back, whether
                                    // or not the dialog was confirmed.
                                    e.Veto();
                                    Ext.SetChineseLanguage();
                                    DBText acEntText = acEnt as DBText;
                                    Comm.wzkWenZi_InPutText = acEntText.TextString;
                                    TextInputForm BZ = new TextInputForm();
                                    BZ.StartPosition = FormStartPosition.CenterScreen;
                                    BZ.ShowDialog();
                                    acEntText.TextString = Comm.wzkWenZi_InPutText;
                                    // Cleared as in WenZi_Tc, so the next text dialog starts from "not confirmed".
                                    Comm.wzkWenZi_State = false;
                                    Ext.SetEnglishLanguage();
                                }
                                myT.Commit();//处理完成，提交修改
                            }
                            // Restores the pickfirst set after the transaction, then disposes the
                            // selection set.
                            ed.SetImpliedSelection(acSSet);//动态选择对象
                            acSSet.Dispose();
                        }
                    }

                }
                else if ((CommandName == "LEICAD" || CommandName == "_YHXGH")) //中望AUTOCAD 角标标注命令开启时
                {
                    // These command names switch input to Chinese as soon as they start; names are
                    // compared upper-cased.
                    Ext.SetChineseLanguage();
                }
                else if (CommandName == "_DIM" || CommandName == "_DIM1" ||
                          CommandName == "_QDIM") //当标注命令开始时
                {
                    Ext.SetChineseLanguage();
                }
                else if (CommandName == "PARTIALREGEN" && Comm.ShuRuFa_TianZheng == 1)//当PARTIALREGEN命令时
                {
                    // A PARTIALREGEN counts as a double-click when it comes within three quarters
                    // of the system double-click time of the previous one: with a 500 ms setting
                    // the limit is 375 ms. This branch runs only when ShuRuFa_TianZheng is 1.
                    TimeSpan ts = DateTime.Now - Comm.Comm_PARTIALREGEN_PreClickTime;
                    if (ts.TotalMilliseconds < 0.75 * MouseWin32Api.GetDoubleClickTime())
                    {
                        Ext.SetChineseLanguage();
                    }
                    // The time is updated on every PARTIALREGEN, matched or not, so each one is
                    // measured from the latest.
                    Comm.Comm_PARTIALREGEN_PreClickTime = DateTime.Now; //重置时间为最近一次
                    return;
                }
                else
                {
                    string CommName = "";
                    // A name containing a colon is split on ')' and ':' and its second piece is
                    // used, e.g. ABC:DEF gives DEF; any other name is used whole, trimmed and
                    // upper-cased.
                    if (e.GlobalCommandName.ToUpper().Trim().Contains(":"))
                    {
                        string[] temp = e.GlobalCommandName.ToUpper().Trim().Split(new Char[] {')', ':'});
                        CommName = temp[1].Trim().ToUpper();
                    }
                    else
                    {
                        CommName = e.GlobalCommandName.ToUpper().Trim();
                    }
                    // The Chinese lists are checked first, so a name in both a Chinese list and
                    // the English list switches to Chinese; names in no list leave the input
                    // language as it is. Exceptions from the switch are swallowed.
                    if (Comm.ShuRuFa_AdditionalCommand2CN.Contains(CommName) ||
                        Comm.ShuRuFa_DefaultCommand2CN.Contains(CommName))
                    {
                        try
                        {
                            Ext.SetChineseLanguage();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (Comm.ShuRuFa_DefaultCommand2EN.Contains(CommName))
                    {
                        try
                        {
                            Ext.SetEnglishLanguage();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    //在命令行中并报告事件
                    if (Comm.ShuRuFa_CommandShow != 0 && e.GlobalCommandName != "")
                    {
                        // Echoes the raw global command name when ShuRuFa_CommandShow is non-zero;
                        // this happens only in this final branch, not for CHPROP or the named
                        // special commands.
                        try
                        {
                            var document = Application.DocumentManager.MdiActiveDocument;
                            var database = document.Database;
                            var editor = document.Editor;
                            editor.WriteMessage("\n触发命令:" + e.GlobalCommandName + "\n");
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 退出修改后域触发事件，切换输入法为英文模式
        /// </summary>
        public static void dm_DocumentCollection_SetEnglishLanguage(
            object sender
            , DocumentCollectionEventArgs e
            )
        {
            // Raised when another document becomes active; any exception from the switch is
            // swallowed so the event itself does not fail.
            try
            {
                Ext.SetEnglishLanguage();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 命令取消触发事件，切换输入法为英文模式
        /// </summary>
        public static void doc_CommandEvent_SetEnglishLanguage(
            object sender
            , CommandEventArgs e)
        {
            // Attached to CommandEnded, CommandCancelled and CommandFailed, so every way a command
            // in that document finishes returns input to English.
            try
            {
                Ext.SetEnglishLanguage();
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// CAD应用程序中，观察所选实体是否为单个、常用且能够改变的实体，来决定对该实体的操作
        /// </summary>
        public static void doc_ImpliedSelectionChanged_DoSomething(
            Object sender
            , EventArgs e)
        {
            // Reads the pickfirst set and writes only the number of selected objects to the
            // command line.
            if (src.ShuRuFa.Flag)
            {
                /*读选择的数据*/
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;
                PromptSelectionResult prSelRes = ed.SelectImplied();


                if (prSelRes.Status == PromptStatus.OK)
                {
                    ObjectId[] Ents = prSelRes.Value.GetObjectIds(); //返回selectionset对象中的objectid数组
                    /*初始化选择信息字符串*/
                    string Len = "";

                    /*将选择信息字符串联结在一起*/
                    foreach (ObjectId Ent in Ents)
                        Len += ("\n" + Ent.ToString());

                    /*显示选择信息*/
                    ed.WriteMessage(
                        "\n已经选中的CAD对象的数目:"
                        + Ents.Length.ToString()
                        + "\n");
                }
            }
        }

        /// <summary>
        /// 对象被修改时，进行操作
        /// </summary>
        public static void object_OpenedForModify(
            object sender
            , ObjectEventArgs e)
        {
            /*获取活动时的对象实例*/
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Raised for each object opened for write in the database bound by
            // BindOpenedForModify_DoSomething; it only writes a message to the active editor.
            Database db = doc.Database;
            Editor ed = doc.Editor;
            /*弹出字符串信息*/
            ed.WriteMessage("\n对象被编辑过！\n");
        }

        /// <summary>
        /// 对象被插入时候，进行操作
        /// </summary>
        public static void object_WblockNotice(
            object sender
            , WblockNoticeEventArgs e)
        {
            /*获取活动时的对象实例*/
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Writes a message to the active editor on each wblock notice from the bound database.
            Database db = doc.Database;
            Editor ed = doc.Editor;
            /*弹出字符串信息*/
            ed.WriteMessage("\n对象被插入过！\n");
        }

        /// <summary>
        /// 清除键盘鼠标钩子
        /// </summary>
        public static void AcadApp_BeginQuit_Clean(object sender, EventArgs e)
        {
            // Removes both hooks at quit; an exception from either call is swallowed, and one from
            // the mouse unhook skips the keyboard unhook.
            try
            {
                Comm.Mousehook.UnMouseHook();
                Comm.Keyboardhook.UnKeyboardHook();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 当双击CAD某对象后,动作只执行一次
        /// </summary>
        public static void AcadApp_BeginDoubleClick_DoSomething(object sender, BeginDoubleClickEventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            Editor ed = doc.Editor;
        }

        /// <summary>
        /// 当CAD某对象被双击后,进行操作
        /// </summary>
        public static void AcadDoc_BeginDoubleClick_DoSomething(object sender)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;
            // Only writes a confirmation message to the active editor.
            ed.WriteMessage("\n已注册AcadDoc被双击过的实体被打开时，都进行操作！\n");
        }

        /// <summary>
        /// 给一个键盘按键注册一个按下事件.当键盘ESC按键按下时，切换输入法为英文
        /// </summary>
        public static void KeyboardHook_Esc_SetEnglishLanguage(object sender, KeyEventArgs e)
        {
            // KeyData equal to Escape means no modifier keys are held, so Shift+Esc or Ctrl+Esc
            // are ignored.
            if (e.KeyData == Keys.Escape)
            {
                try
                {
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;
                    Editor ed = doc.Editor;
                    Ext.SetEnglishLanguage();
                    // Moving the last PARTIALREGEN time 500 seconds back puts the next
                    // PARTIALREGEN outside the double-click window, so a regen after Esc does not
                    // switch to Chinese.
                    Comm.Comm_PARTIALREGEN_PreClickTime =
                        DateTime.Now.AddSeconds(-500); //使用ESC取消操作的命令，重置时间尽量靠前
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 给鼠标双击注册一个移动事件.对标注或文字双击时，切换为中文输入.
        /// </summary>
        public static void MouseHook_DbClick_TZWZ(object sender, MouseEventArgs e)
        {
            if (src.ShuRuFa.Flag)
            {
                /*处理鼠标双击事件，切换为中文输入法*/
                try
                {
                    Document doc = Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;
                    Editor ed = doc.Editor;
                    // Acts only when exactly one object is preselected; the entity is opened for
                    // read and the transaction is committed without changes.
                    PromptSelectionResult prSelRes = ed.SelectImplied();
                    SelectionSet Ents = prSelRes.Value;
                    if (prSelRes.Status == PromptStatus.OK)
                    {
                        int le = prSelRes.Value.GetObjectIds().Count();
                        if (le == 1)
                        {
                            ObjectId acObjId = prSelRes.Value.GetObjectIds()[0];
                            using (Transaction myT = db.TransactionManager.StartTransaction())
                            {
                                Entity acEnt = myT.GetObject(acObjId, OpenMode.ForRead) as Entity;
                                // The exact type-name test matches DBText and MText only, not
                                // derived types such as AttributeReference.
                                if (acEnt.GetType().Name.ToUpper() == "DBTEXT" ||
                                    acEnt.GetType().Name.ToUpper() == "MTEXT") //当选中实体的类型名中包含MTEXT或DBTEXT字符串时
                                {
                                    Ext.SetChineseLanguage();
                                }
                                myT.Commit(); //处理完成，提交修改
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 测试文档锁定事件的操作是什么
        /// </summary>
        public static void TZ_Modify_Do(
            object sender
            , DocumentCollectionEventArgs e
            )
        {
            // Switches to English on the collection event it is attached to; unlike the other
            // English-switch handlers, exceptions are not caught.
            Ext.SetEnglishLanguage();
        }


    }

}
