using System.ComponentModel;

namespace QuaviTix.Models
{
    /// <summary>
    /// Container for shared enums; the constructor does nothing and instances carry no state.
    /// </summary>
    public class BaseEnum
    {
        public BaseEnum()
        {
        }
        /// <summary>
        /// Values are numbered implicitly from Text = 0 to Card = 12, so inserting or reordering
        /// members changes the number of every later member. Each Description attribute holds the
        /// display label for its value.
        /// </summary>
        public enum ChatMediaType
        {
            /// <summary>
            /// 文本
            /// </summary>
            [Description("文本")]
            Text,

            /// <summary>
            /// 位置
            /// </summary>
            [Description("位置")]
            Location,

            /// <summary>
            /// 图片
            /// </summary>
            [Description("图片")]
            Image,

            /// <summary>
            /// 语音
            /// </summary>
            [Description("语音")]
            Voice,

            /// <summary>
            /// 视频
            /// </summary>
            [Description("视频")]
            Video,

            /// <summary>
            /// 链接
            /// </summary>
            [Description("链接")]
            Link,

            /// <summary>
            /// 短视频
            /// </summary>
            [Description("短视频")]
            ShortVideo,

            /// <summary>
            /// 事件
            /// </summary>
            [Description("事件")]
            Event,

            /// <summary>
            /// 缩略图
            /// </summary>
            [Description("缩略图")]
            Thumb,

            /// <summary>
            /// 其他
            /// </summary>
            [Description("其他")]
            Other,

            /// <summary>
            /// 订单
            /// </summary>
            [Description("订单")]
            Order,

            /// <summary>
            /// 提示
            /// </summary>
            [Description("提示")]
            Remind,

            /// <summary>
            /// 名片
            /// </summary>
            [Description("名片")]
            Card
        }
    }
}
