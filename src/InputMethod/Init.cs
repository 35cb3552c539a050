using System;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.IO;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.ComponentModel;

namespace InputMethod
{
    #region Init 初始化
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class Init : IExtensionApplication //建议加入以启动
    {
        /// <summary>
        /// The steps run in order. Config comes first because the hook binding reads
        /// ShuRuFa_TianZheng. The licence is read before the time check because the check uses
        /// Register_ExpirationDate. Each step catches its own exceptions, so one failure does not
        /// stop the rest.
        /// </summary>
        public void Initialize()
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            #region 1.初始化命令输入法

            try
            {
                // A failure to set the variable is ignored, so start-up goes on.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("DYNMODE", 0);//动态输入
            }
            catch (System.Exception)
            {
            }

            try
            {
                // Create runs first, so on a first start ReadConfigFile finds the file with its
                // default values.
                ConfigData.Create();
                ConfigData.ReadConfigFile();
            }
            catch (System.Exception ex)
            {
                ed.WriteMessage("--" + ex.Message + "--");
            }
            try
            {
                CADCommand.BindShuRuFa();
                CADCommand.BindKeyboardHook_Esc_SetEnglishLanguage_Event();
                // Uses the value just read from the INI file. Any value other than 1 leaves the
                // mouse hook unbound.
                if (Comm.ShuRuFa_TianZheng == 1)
                    CADCommand.BindMouseHook_DbClick_TZWZ();
            }
            catch (System.Exception)
            {
            }
            #endregion

            #region 2.锁
            try
            {
                // Fills Register_Name, Register_ExpirationDate and Register_Tel. If the licence is
                // not Licensed they stay empty.
                InteLock.GetLicenseInfo();
            }
            catch (System.Exception ex)
            {
                ed.WriteMessage("--" + ex.Message + "--");
            }
            #endregion

            #region 3.时间加载
            Comm.Comm_PARTIALREGEN_PreClickTime = DateTime.Now;

            // The current time becomes ten digits: year, month, day, hour. The comparison below
            // only holds if EXP_DAT uses the same form. ToInt32 turns an empty or non-numeric date
            // into 0.
            int CurrentTime = DateTime.Now.ToString("yyyyMMddHH").ToInt32();
            int ExpirationTime = Comm.Register_ExpirationDate.ToInt32();
            int CurrentHour = DateTime.Now.ToString("HH").ToInt32();
            string Name = Comm.Register_Name;
            string Tel = Comm.Register_Tel;
            if (CurrentTime < ExpirationTime)
            {
                Comm.ShuRuFa_NotUsed = 0;
                ed.WriteMessage("\n软件未注册或权限过期,ZDSRFCUI 所有功能禁用\n");
                ed.WriteMessage(string.Format("\n请 \"{0}\" \"{1}\"联系33FT.COM 软件购买请联系{2}\n", Name, Tel, ExpirationTime));
                ed.WriteMessage("\n软件未注册或权限过期,ZDSRFCUI 所有功能禁用\n");
            }
            else
            {
                // ShuRuFa_NotUsed is set here whatever the INI file held. It is 1 (switching off)
                // before 09:00 and from 19:00 on, and 0 from 09:00 to 18:59.
                if (CurrentHour < 9 || CurrentHour > 18)
                {
                    Comm.ShuRuFa_NotUsed = 1;
                }
                else
                {
                    Comm.ShuRuFa_NotUsed = 0;
                }
                ed.WriteMessage("\n##################################\n\n");
                ed.WriteMessage("绘图助手已启动\n\n");
                ed.WriteMessage("官方网址：www.melnemex.com\n");
                ed.WriteMessage("淘宝购买：CAD绘图助手_MELNEMEX\n");
                ed.WriteMessage("\n##################################\n\n");
            }
            #endregion
        }

        public void Terminate()
        {
        }

        static Init()
        {
            LicenseManager.Validate(typeof(Init));
        }
    }
    /// <summary>
    /// 配置文件 ConfigData
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ConfigData
    {
        /// <summary>
        /// 创建 Create
        /// </summary>
        public static void Create()
        {
            if (!Directory.Exists(Comm.ProgramPath)) //如果不存在目录则创建目录
            {
                Directory.CreateDirectory(Comm.ProgramPath); //创建目录
            }
            if (!File.Exists(Comm.ProgramPath + @"\" + Comm.ConfigFile))
            {
                ConfigFile MyConfigFile = new ConfigFile(Comm.ProgramPath + @"\" + Comm.ConfigFile);
                MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_ChineseIndex", 0);
                MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_EnglishIndex", 0);
                MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_NotUsed", 0);
                MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_SystemInputBox", 0);
                MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_TianZheng", 0);
                MyConfigFile.WriteStrValue("ZDSRF", "ShuRuFa_AdditionalCommand2CN", "");
            }
        }
        /// <summary>
        /// 读配置 TC
        /// </summary>
        [CommandMethod("ReadConfigFile_Tc")]
        public static void ReadConfigFile()
        {
            if (true)
            {
                if (File.Exists(Comm.ProgramPath + @"\" + Comm.ConfigFile))
                {
                    ConfigFile MyConfigFile = new ConfigFile(Comm.ProgramPath + @"\" + Comm.ConfigFile);
                    Comm.ShuRuFa_ChineseIndex = MyConfigFile.ReadIntValue("ZDSRF", "ShuRuFa_ChineseIndex", 0);
                    Comm.ShuRuFa_EnglishIndex = MyConfigFile.ReadIntValue("ZDSRF", "ShuRuFa_EnglishIndex", 0);
                    Comm.ShuRuFa_NotUsed = MyConfigFile.ReadIntValue("ZDSRF", "ShuRuFa_NotUsed", 0);
                    Comm.ShuRuFa_SystemInputBox = MyConfigFile.ReadIntValue("ZDSRF", "ShuRuFa_SystemInputBox", 0);
                    Comm.ShuRuFa_TianZheng = MyConfigFile.ReadIntValue("ZDSRF", "ShuRuFa_TianZheng", 0);
                    string s = MyConfigFile.ReadStrValue("ZDSRF", "ShuRuFa_AdditionalCommand2CN", "");
                    // Entries may be separated by a full-width comma, a space or an ASCII comma.
                    // "a，b c," gives "a", "b", "c" once the empty pieces are dropped.
                    string[] sts = s.Trim().Split(new char[] { '，', ' ', ',' });
                    // The list is cleared before filling, so re-reading replaces it.
                    Comm.ShuRuFa_AdditionalCommand2CN.Clear();
                    for (int i = 0; i < sts.Length; i++)
                    {
                        if (sts[i].Trim().Length > 0)
                        {
                            Comm.ShuRuFa_AdditionalCommand2CN.Add(sts[i].Trim());
                        }
                    }
                }
                // The defaults are added on the first read only; the English list is filled here
                // alone, so a later run of ReadConfigFile_Tc finds it non-empty and adds no copy.
                if (Comm.ShuRuFa_DefaultCommand2EN.Count == 0)
                {
                    Comm.ShuRuFa_DefaultCommand2CN.Add("哦");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("有");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("无");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("好");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("差");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("呆");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("啊");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("夜");
                    Comm.ShuRuFa_DefaultCommand2CN.Add("支");

                    Comm.ShuRuFa_DefaultCommand2EN.Add("o");
                    Comm.ShuRuFa_DefaultCommand2EN.Add("p");
                }
            }
        }
        /// <summary>
        /// 写配置 TC
        /// </summary>
        [CommandMethod("WriteConfigFile_Tc")]
        public static void WriteConfigFile()
        {
            if (true)
            {
                if (File.Exists(Comm.ProgramPath + @"\" + Comm.ConfigFile))
                {
                    ConfigFile MyConfigFile = new ConfigFile(Comm.ProgramPath + @"\" + Comm.ConfigFile);
                    MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_ChineseIndex", Comm.ShuRuFa_ChineseIndex);
                    MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_EnglishIndex", Comm.ShuRuFa_EnglishIndex);
                    MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_NotUsed", Comm.ShuRuFa_NotUsed);
                    MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_TianZheng", Comm.ShuRuFa_TianZheng);
                    MyConfigFile.WriteIntValue("ZDSRF", "ShuRuFa_SystemInputBox", Comm.ShuRuFa_SystemInputBox);

                    string s = "";
                    foreach (string item in Comm.ShuRuFa_AdditionalCommand2CN)
                    {
                        // Each entry gets a trailing full-width comma, e.g. "a，b，". The reader
                        // splits on that comma and drops the empty last piece, so the list
                        // survives a round trip. An entry that contains a separator splits into
                        // several on reading.
                        s += (item + @"，");
                    }
                    MyConfigFile.WriteStrValue("ZDSRF", "ShuRuFa_AdditionalCommand2CN", s);
                }
            }
        }

        static ConfigData()
        {
            LicenseManager.Validate(typeof(ConfigData));
        }
    }
    #endregion

    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class InteLock
    {
        [CommandMethod("GetHardID_TC")]
        public static void GetHardID()
        {
            if (true)
            {
                //把硬件码写入到HardID_Tc33.txt中
                StreamWriter sw = new StreamWriter(Path.Combine(Comm.ProgramPath, "HardID_Tc33.txt"), false);
                string sss = "软件ID:\n";

                // Each line calls GetHardwareId with a different set of flags. The label in front
                // is the only description of that set.
                string baaa = "CPU:" + Hardware.HardwareInfo.GetHardwareId(true, true, false, true, true, false) + "\n";
                string caaa = "硬盘:" + Hardware.HardwareInfo.GetHardwareId(false, true, false, true, true, false) + "\n";
                string daaa = "网卡:" + Hardware.HardwareInfo.GetHardwareId(true, false, false, true, true, false) + "\n";
                string eaaa = "主板卡:" + Hardware.HardwareInfo.GetHardwareId(true, true, false, false, true, false) + "\n";
                string faaa = "电源:" + Hardware.HardwareInfo.GetHardwareId(true, true, false, true, false, false) + "\n";
                string gaaa = "主板ID:" + Hardware.HardwareInfo.GetHardwareId(true, false, false, true, false, false) + "\n";
                string haaa = "主板接口:" + Hardware.HardwareInfo.GetHardwareId(true, false, false, false, true, false) + "\n";
                string iaaa = "主板制造商:" + Hardware.HardwareInfo.GetHardwareId(true, false, false, false, false, false) + "\n";

                sss = sss + baaa + caaa + daaa + eaaa + faaa + gaaa + haaa + iaaa;
                sss += "\n";

                sss += "用户使用时间:从 ";
                sss += " 到 ";
                sss += "\n";
                sss += "联系方式:";

                sw.Write(sss);
                sw.Close();
                System.Diagnostics.Process.Start("notepad.exe", Comm.ProgramPath + @"\" + "HardID_Tc33.txt");
            }
        }

        public static void GetLicenseInfo()
        {
            if (true)
            {
                // Only a Licensed status fills the fields. Otherwise they keep their previous
                // values.
                if (LicensingClient.LicenseEventSource.GetCurrentLicense().GetStatus() == LicensingCore.LicenseResult.Licensed)
                {
                    for (int i = 0; i < LicensingClient.LicenseEventSource.GetCurrentLicense().GetLicenseInformation().Count; i++)
                    {
                        string Key = LicensingClient.LicenseEventSource.GetCurrentLicense().GetLicenseInformation().GetKey(i).ToString();
                        string Value = LicensingClient.LicenseEventSource.GetCurrentLicense().GetLicenseInformation().GetByIndex(i).ToString();

                        // Keys are compared in upper case, so "exp_dat" also matches. Unknown keys
                        // are ignored, and a repeated key keeps its last value.
                        if (Key.ToUpper() == "NAME") Comm.Register_Name = Value;
                        else if (Key.ToUpper() == "EXP_DAT") Comm.Register_ExpirationDate = Value;
                        else if (Key.ToUpper() == "TEL") Comm.Register_Tel = Value;
                    }
                }
            }
        }

        public static void CheckExpirationDate()
        {
            bool b = LicensingClient.LicenseEventSource.GetCurrentLicense().IsUnlimited();
            DateTime dat = LicensingClient.LicenseEventSource.GetCurrentLicense().ExpirationDate;
            MessageBox.Show("是否长时间使用：" + b.ToString());
            MessageBox.Show("用户使用时间:" + dat.ToString());
        }

        static InteLock()
        {
            LicenseManager.Validate(typeof(InteLock));
        }
    }

    #region ConfigFile.cs
    /// <summary>
    /// 配置文件的操作类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class ConfigFile
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string section, string key, int defaultValue, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// INI配置文件路径
        /// </summary>
        public string FileName;


        /// <summary>
        /// 类的构造函数，传递INI文件名
        /// </summary>
        /// <param name="fileName"></param>
        public ConfigFile(string fileName)
        {
            // The path goes to the Windows profile functions as given. A bare file name with no
            // folder makes them use the Windows directory.
            FileName = fileName;
        }

        /// <summary>
        /// INI文件的构造函数
        /// </summary>
        public ConfigFile()
        {
        }

        /// <summary>
        /// 往INI配置文件写入INI字符串（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="strValueToBeWrite"></param>
        /// <returns></returns>
        public void WriteStrValue(string section, string key, string strValueToBeWrite)
        {
            WritePrivateProfileString(section, key, strValueToBeWrite, FileName);
        }

        /// <summary>
        /// 往INI配置文件写入INI整数值（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="intValueToBeWrite"></param>
        /// <returns></returns>
        public void WriteIntValue(string section, string key, int intValueToBeWrite)
        {
            WritePrivateProfileString(section, key, intValueToBeWrite.ToString(), FileName);
        }

        /// <summary>
        /// 返回INI中键值读取整型值,指定文件中不小于0的整型值（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        /// <param name="section">读取小节名</param>
        /// <param name="key">读取键</param>
        /// <param name="Defaultvalue">读取默认值</param>
        /// <returns></returns>
        public int ReadIntValue(string section, string key, int Defaultvalue)
        {
            // Returns Defaultvalue when the key or the file is missing.
            return GetPrivateProfileInt(section, key, Defaultvalue, FileName);
        }

        /// <summary>
        /// 返回INI中键值读取字符串，指定文件中2048个字符内的典型值（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="Defaultvalue"></param>
        public string ReadStrValue(string section, string key, string Defaultvalue)
        {
            StringBuilder sb = new StringBuilder(2048);
            // Values longer than the 2048-character buffer come back truncated. A missing key
            // gives Defaultvalue.
            GetPrivateProfileString(section, key, Defaultvalue, sb, 2048, FileName);
            return sb.ToString();
        }

        /// <summary>
        /// 删除小节(不能移走位置)（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        /// <param name="section"></param>
        public void DeleteSection(string section)
        {
            // A null key removes the whole section with all its keys.
            WritePrivateProfileString(section, null, null, FileName);
        }

        /// <summary>
        /// 删除所有节点（千万不要改动从WritePrivateProfileString 开始的方法）
        /// </summary>
        public void DeleteAllSection()
        {
            WritePrivateProfileString(null, null, null, FileName);
        }

        static ConfigFile()
        {
            LicenseManager.Validate(typeof(ConfigFile));
        }
    }
    #endregion

}
