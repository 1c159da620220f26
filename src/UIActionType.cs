using System.ComponentModel;

namespace DRABELIA
{
    public enum UIActionType
    {
        [Description("显示控制")]
        Display,
        [Description("位置控制")]
        Position,
        [Description("置灰控制")]
        SetGray,
        [Description("音效控制")]
        PlayAudio,
        [Description("特效控制")]
        PlayEffect,
        [Description("动画控制")]
        PlayAnimation,
        [Description("触控控制")]
        Touch,
        [Description("事件控制")]
        Event
    }
}
