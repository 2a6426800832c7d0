/*
 * Defines creators that each hold one parsed piece of a message and turn it into a UI object under
 * the owning EmojiMessage's layout content. Text pieces clone the sample Text and set its text;
 * emoji pieces clone the sample icon and pass the piece to Icon.Display. Render stores the created
 * object so that Dispose can later destroy it through EmojiMessage.DestroyInstance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Emoji
{
    /// <summary>
    /// 消息创建器基础类
    /// </summary>
    public abstract class BaseMessageCreator
    {
        /// <summary>
        /// 原始解析的字符串
        /// </summary>
        public string _Message;
        /// <summary>
        /// 基础消息
        /// </summary>
        public EmojiMessage _EmojiCtrl;
        /// <summary>
        /// 类型
        /// </summary>
        public abstract MessageCreatorType _Type { get; }
        /// <summary>
        /// 渲染生成的Object
        /// </summary>
        public GameObject renderObject { get; private set; }
        /// <summary>
        /// 渲染方法
        /// </summary>
        /// <returns></returns>
        protected abstract GameObject RenderObject();
        /// <summary>
        /// 释放方法
        /// </summary>
        protected virtual void DisposeObject()
        {
            // DestroyInstance returns early on null, so disposing a creator that was never
            // rendered does nothing.
            EmojiMessage.DestroyInstance(renderObject);
        }

        /// <summary>
        /// 渲染
        /// </summary>
        public void Render()
        {
            renderObject = RenderObject();
            EmojiMessage.Print($"renderObject = {renderObject?.name}");
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void Dispose()
        {
            DisposeObject();
        }
    }

    /// <summary>
    /// 表情消息创建器
    /// </summary>
    public class EmojiMessageCreator : BaseMessageCreator
    {
        public override MessageCreatorType _Type => MessageCreatorType.Emoji;

        protected override GameObject RenderObject()
        {
            var instance = Object.Instantiate(_EmojiCtrl._SampleIcon.gameObject);
            // With worldPositionStays false the clone keeps the sample's local layout values
            // instead of its world position, so it fits into the layout content.
            instance.transform.SetParent(_EmojiCtrl._LayoutContent, false);
            // The text between the brackets is parsed as an EmojiID name; a name that does not
            // parse leaves the icon as it was cloned.
            instance.GetComponent<Icon>().Display(_Message);
            return instance;
        }
    }

    /// <summary>
    /// 文本消息创建器
    /// </summary>
    public class TextMessageCreator : BaseMessageCreator
    {
        public override MessageCreatorType _Type => MessageCreatorType.Text;

        protected override GameObject RenderObject()
        {
            var instance = Object.Instantiate(_EmojiCtrl._SampleText.gameObject);
            instance.transform.SetParent(_EmojiCtrl._LayoutContent, false);
            instance.GetComponent<Text>().text = _Message;
            return instance;
        }
    }
}
