// 动画片段上的事件节点: 开始与结束时调用的函数与参数
public class AnimationNodeInfo
{
    /// <summary>
    /// Each Func is paired with the Para after it, and unset fields stay null.
    /// </summary>
    public string startFunc;
    public string startPara;
    public string endFunc;
    public string endPara;
}
