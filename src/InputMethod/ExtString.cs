using System.ComponentModel;

namespace InputMethod
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ExtString
    {
        /// <summary>
        /// 天正文字所在图层 ExtString IsTianZhengTextLayer()
        /// </summary>
        /// <param name="s"></param>
        /// <param name="lays"></param>
        /// <returns></returns>
        public static bool IsTianZhengTextLayer(this string s, System.Collections.Generic.List<string> lays)
        {
            bool ret = false;
            foreach (string item in lays)
            {
                if (s.ToUpper().Contains(item.ToUpper())) ret = true;
            }

            return ret;
        }

        public static bool IsDouble(this string str)//判断是否为浮点数
        {
            // Accepts "12" and "-3.5". Rejects "+2", ".5", "1." and "1e3".
            string pattern = @"^(-?[0-9]+)$|^(-?[0-9]+\.[0-9]+)$";
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
            return rgx.IsMatch(str.Trim());
        }

        public static double ToDouble(this string str)
        {
            try
            {
                // Parses with the current culture. Any failure, null included, returns 0, so 0 and
                // bad input look alike.
                return double.Parse(str, System.Globalization.NumberStyles.Any);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 字符是否是数字，0，够大
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInt32(this string str)
        {
            try
            {
                // Null, blank, non-numeric and out-of-range text such as "3000000000" all give
                // false.
                int x = System.Convert.ToInt32(str.Trim());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static int ToInt32(this string str)
        {
            if (IsInt32(str)) return System.Convert.ToInt32(str.Trim());
            else return 0;
        }

        static ExtString()
        {
            LicenseManager.Validate(typeof(ExtString));
        }
    }
}
