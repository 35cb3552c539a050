using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using InputMethod;
using System.ComponentModel;

namespace InputMethod
{
    /// <summary>
    /// Every class here validates through this provider in its static constructor. If the licence
    /// is refused, the first use of the class throws a TypeInitializationException.
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class Comm
    {
        public static string ConfigFile = "ZDSRF.ini";//配置文件名
        public static string ProgramPath;
        public static string ZDSRFCUIFile;
        public static string Version = "ZDSRFCUI 2017 v1.0";
        public static bool UseDefineDim = true;//是否重构标注
        public static int OSMODE; //捕捉点的模式

        public static double DrawScale = 100; //图形是以什么比例出的，默认1:100

        public static string WenZi_Text = "";//这是一个全局文本，被玩自动旋转的时候用到
        public static string wzkBiaoZhu_InPutText = "";//这是标注文字输入框内的文本
        public static string wzkWenZi_InPutText = "";//这是文字输入框内的文本
        public static bool wzkWenZi_State = false;//这是右键标注文字（DST）的时候，DS还是DST的状态，是false（只是简单标注文字1；DS）还是true（自动旋转文字1: DST）

        /// <summary>
        /// Both indexes are positions in InputLanguage.InstalledInputLanguages. An index past the
        /// end makes the switch fall back to index 0.
        /// </summary>
        public static int ShuRuFa_ChineseIndex = 0;//一个是中文输入法的索引
        public static int ShuRuFa_EnglishIndex = 0;//一个是英文输入法的索引
        /// <summary>
        /// Any value other than 0 stops SetEnglishLanguage and SetChineseLanguage from switching.
        /// Initialize overwrites the value read from the INI file.
        /// </summary>
        public static int ShuRuFa_NotUsed = 0;//没有运行
        public static int ShuRuFa_TianZheng = 0;//没有天正
        public static int ShuRuFa_SystemInputBox = 0;//是否显示默认键盘命令提示框
        public static List<string> ShuRuFa_DefaultCommand2EN = new List<string>();//英文默认键盘命令提示框的命令
        public static List<string> ShuRuFa_DefaultCommand2CN = new List<string>();//中文默认键盘命令提示框的命令

        public static List<string> ShuRuFa_AdditionalCommand2CN = new List<string>();//中文附加命令集合

        public static List<string> ShuRuFa_TZComm_PARTIALREGEN = new List<string>();//天正的命令符号
        public static DateTime Comm_PARTIALREGEN_PreClickTime = new DateTime();

        public static int ShuRuFa_CommandShow = 0;//是否显示命令板

        public static string Register_Name = "";//授权时获取的字符，来自Inteock的注册
        public static string Register_ExpirationDate = "";//授权时期
        public static string Register_Tel = "";//服务电话

        public static KeyboardHook Keyboardhook;//绑定键盘
        public static MouseHook Mousehook;//绑定鼠标

        static Comm()
        {
            LicenseManager.Validate(typeof(Comm));
            // 配置文件和HardID_Tc33.txt放在插件所在目录
            ProgramPath = CadExtensions.GetCurrentPath();
        }
    }
}
