/*
 * Names the kinds of list change: UNKNOWN is -1, and the rest count up from 0.
 */
namespace LorreLix.controls
{
    /// <summary>
    /// 変更イベントの種類
    /// </summary>
    public enum ChangeEventType
    {
        UNKNOWN = -1,
        ADDED = 0,
        REMOVED = 1,
        MOVED = 2
    }
}
