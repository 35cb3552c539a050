using System.ComponentModel;

namespace src
{
    /// <summary>
    /// 输入法功能开关：WenZi_Tc、命令开始和双击的处理都先看它
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ShuRuFa
    {
        public static bool Flag = true;

        static ShuRuFa()
        {
            LicenseManager.Validate(typeof(ShuRuFa));
        }
    }
}
