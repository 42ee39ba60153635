/*
 * Declares two direction enums, one for expansion and one for a side to keep, each with UNKNOWN at
 * -1 and the rest counting from 0.
 */
namespace ZenlaLor.Form
{
    /// <summary>
    /// 拡張される方向を表す列挙型
    /// </summary>
    public enum ExpandDir
    {
        UNKNOWN = -1,
        H = 0,
        V = 1,
        BOTH = 2
    }
    /// <summary>
    /// 保持する方向を表す列挙型
    /// </summary>
    public enum KeepDir
    {
        UNKNOWN = -1,
        TOP = 0,
        RIGHT = 1,
        BOTTOM = 2,
        LEFT = 3

    }
}
