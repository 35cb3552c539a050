using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.ComponentModel;

namespace InputMethod
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class CadExtensions
    {
        /// <summary>
        /// Folder of the file this assembly was loaded from.
        /// </summary>
        public static string GetCurrentPath()
        {
            Module module = Assembly.GetExecutingAssembly().GetModules()[0];
            return Path.GetDirectoryName(module.FullyQualifiedName);
        }

        public static void SetLanguage(int index)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            InputLanguageCollection Langes = InputLanguage.InstalledInputLanguages;
            // An index outside the installed list throws here. Both callers catch that and retry
            // with 0.
            InputLanguage.CurrentInputLanguage = Langes[index];
        }

        /// <summary>
        /// 切换到英文语言
        /// </summary>
        public static void SetEnglishLanguage()
        {
            // A nonzero value means switching is off, and the keyboard is left as it is.
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                try
                {
                    SetLanguage(Comm.ShuRuFa_EnglishIndex);
                }
                catch (System.Exception)
                {
                    // This retry has no guard, so if it fails as well the exception reaches the
                    // caller.
                    SetLanguage(0);
                }
            }
        }

        /// <summary>
        /// 切换到中文语言
        /// </summary>
        public static void SetChineseLanguage()
        {
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                try
                {
                    SetLanguage(Comm.ShuRuFa_ChineseIndex);
                }
                catch (System.Exception)
                {
                    SetLanguage(0);
                }
            }
        }

        /// <summary>
        /// 是否列表中包含字符s
        /// </summary>
        /// <param name="list"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsContainAddtionalCommand(this List<string> list, string s)
        {
            bool IsContain = false;
            // The comparison is in upper case, so "ab" matches "AB". A null item or a null s
            // throws. The loop runs to the end even after a match.
            foreach (string item in list)
            {
                if (item.ToUpper() == s.ToUpper())
                {
                    IsContain = true;
                }
            }
            return IsContain;
        }

        static CadExtensions()
        {
            LicenseManager.Validate(typeof(CadExtensions));
        }
    }
}
