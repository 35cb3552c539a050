namespace InputMethod
{
    /// <summary>
    /// 文字样式名
    /// </summary>
    public enum eTextStyleName { Standard }

    /// <summary>
    /// 字体文件名，ToString即文件名
    /// </summary>
    public enum eFontName { Hztxt, Tssdeng }
}
