namespace System.IO;

/// <summary>
/// 比特位数据流接口
/// </summary>
public interface IBitMemoryStream<T>
{
    /// <summary>
    /// 当前原子数据值
    /// </summary>
    T Value { get; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="value"></param>
    void Init(T value);
}
