/// <summary>
/// 弹窗类型，值为弹窗 windows 下对应子物体的序号
/// </summary>
public enum PopUpType
{
    Glod,
    Prop,
    getGlod,
    getProp
}
