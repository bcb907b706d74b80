using UnityEngine;

/// <summary>
/// 状态异常的buff数据
/// </summary>
public class BuffAttr {

    public BuffType buffType;
    /// <summary>
    /// Grows when a buff of the same type is applied again.
    /// </summary>
    public int buffVal;
    public int duration;

    public BuffAttr () {
    }

    /// <summary>
    /// BuffをトリガーするかをCheckする.
    /// </summary>
    public void checkTrigger () {
    }
}
