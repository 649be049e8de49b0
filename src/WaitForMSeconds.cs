// 协程中等待若干毫秒
public class WaitForMSeconds
{
    /// <summary>
    /// Kept as milliseconds; this class does no conversion to seconds.
    /// </summary>
    public float milliseconds;

    public WaitForMSeconds(float milliseconds)
    {
        this.milliseconds = milliseconds;
    }
}
