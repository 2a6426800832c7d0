/*
 * Turns a string with bracketed emoji names into a row of Text and icon objects under a layout
 * node, and rebuilds them whenever the string changes. Each frame, Update passes the public text
 * field to SetMessage, which compares it with a cached copy, destroys the previous pieces, splits
 * the new string into creators and renders them. Rendering sets a flag that OnRenderObject
 * consumes to force layout rebuilds on this object's children and parents. ExecuteInEditMode runs
 * the same cycle in the editor, which is why destruction picks Destroy or DestroyImmediate.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utility;
using UnityEngine.UI;

namespace Emoji
{
    [ExecuteInEditMode]
    public class EmojiMessage : MonoBehaviour, IEmojiMessage
    {
        /// <summary>
        /// 消息，用于输入
        /// </summary>
        [TextArea]
        public string text;
        /// <summary>
        /// 文本示例，用来设置文本样式
        /// </summary>
        public Text _SampleText;
        /// <summary>
        /// 图片示例，用来设置图片样式
        /// </summary>
        public DisplayChildSwitchTool _SampleIcon;
        /// <summary>
        /// 内容节点，用来设置最大宽度,布局
        /// </summary>
        public Transform _LayoutContent;

        /// <summary>
        /// Creators from the last parse, in message order; replaced on every parse.
        /// </summary>
        private List<BaseMessageCreator> _ParseInfos = new List<BaseMessageCreator>();
        /// <summary>
        /// Last string applied by SetMessage; it starts null, so the first Update with any text,
        /// even an empty string, triggers a build.
        /// </summary>
        private string _CatchText;
        private StringBuilder _ParseStringBuilder = new StringBuilder();
        /// <summary>
        /// Set by Render and cleared by RebuldLayoutsIfNeed, so layouts rebuild once per change
        /// rather than on every render callback.
        /// </summary>
        private bool _NeedRebuldFlag;

        private void ParseIntoMemory(MessageCreatorType parseType)
        {
            // Takes whatever was buffered since the last bracket and starts a fresh buffer; empty
            // runs such as "[]" create no creator.
            string message_curParse = _ParseStringBuilder.ToString();
            _ParseStringBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(message_curParse))
            {
                BaseMessageCreator creator = null;
                switch (parseType)
                {
                    case MessageCreatorType.Text:
                        creator = new TextMessageCreator();
                        break;
                    case MessageCreatorType.Emoji:
                        creator = new EmojiMessageCreator();
                        break;
                }
                creator._EmojiCtrl = this;
                creator._Message = message_curParse;
                _ParseInfos.Add(creator);
                
                Print($"ParseType = {creator._Type} , Text = {creator._Message}");
            }
        }

        /// <summary>
        /// 解析最主要是解析顺序
        /// </summary>
        /// <param name="message"></param>
        private void Parse(string message)
        {
            //清理
            _ParseInfos = new List<BaseMessageCreator>();
            _ParseStringBuilder = new StringBuilder();

            //解析
            MessageCreatorType parseType = MessageCreatorType.Text;
            // Trace for "hi[a]!": 'h' and 'i' are buffered, '[' flushes "hi" as text and switches
            // to emoji, 'a' is buffered, ']' flushes "a" as an emoji and switches back, and the
            // final flush adds "!" as text. A ']' outside an emoji is kept as literal text, while
            // a second '[' inside an emoji flushes the partial name as an emoji.
            foreach (var messageChar in message)
            {
                switch (messageChar)
                {
                    case '[':
                        ParseIntoMemory(parseType);
                        parseType = MessageCreatorType.Emoji;
                        break;
                    case ']':
                        if (parseType == MessageCreatorType.Emoji)
                        {
                            ParseIntoMemory(parseType);
                            parseType = MessageCreatorType.Text;
                        }
                        else
                        {
                            _ParseStringBuilder.Append(messageChar);
                        }
                        break;
                    default:
                        _ParseStringBuilder.Append(messageChar);
                        break;
                }
            }
            // Flushes the tail, so an unclosed "[abc" still becomes an emoji piece named "abc".
            ParseIntoMemory(parseType);
        }

        private void Render()
        {
            if(_ParseInfos == null)
                return;
            foreach (var v in _ParseInfos)
            {
                v.Render();
            }
            // Layout is not rebuilt here; it waits for the next OnRenderObject.
            _NeedRebuldFlag = true;
        }

        private void RebuldLayoutsIfNeed()
        {
            if(false == _NeedRebuldFlag)
                return;
            _NeedRebuldFlag = false;
            
            // Every RectTransform below and above this object is rebuilt, so size changes of the
            // new pieces reach parent layout groups.
            var rootRects = this.GetComponentsInChildren<RectTransform>();
            foreach(var v in rootRects)
                LayoutRebuilder.ForceRebuildLayoutImmediate(v);
            

            var preRects = this.GetComponentsInParent<RectTransform>();
            foreach (var v in preRects)
                LayoutRebuilder.ForceRebuildLayoutImmediate(v);
        }

        private void Dispose()
        {
            //先清内存
            if (_ParseInfos != null)
            {
                foreach (var creator in _ParseInfos)
                    creator.Dispose();
            }

            //再清容器
            var children = new List<GameObject>();
            // Children are collected before any are destroyed, so the loop works on a fixed list
            // even when DestroyImmediate removes them at once in edit mode; any other children of
            // the layout node are removed as well.
            for (int i = 0, len = _LayoutContent.childCount; i < len; i++)
            {
                children.Add(_LayoutContent.transform.GetChild(i).gameObject);
            }
            
            Print($"Destroy count = {_LayoutContent.childCount}");
            foreach (var childObj in children)
            {
                DestroyInstance(childObj);
            }
        }
        
        public static void DestroyInstance(Object obj)
        {
            if (null == obj)
                return;
            
            Print($"Destroy count = {obj.name}");
            // During play Destroy defers removal to the end of the frame; outside play mode only
            // DestroyImmediate removes the object.
            if (Application.isPlaying)
                Destroy(obj);
            else
                DestroyImmediate(obj);
        }

        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="richText"></param>
        public void SetMessage(string richText)
        {
            // Equal strings return early, which keeps the per-frame Update from rebuilding every
            // frame.
            if (_CatchText == richText)
                return;
            
            Print($"SetMessage = {richText}");
            // Writing back to text makes the next Update pass the same value and return early.
            text = richText;
            _CatchText = richText;
            
            Dispose();
            
            Parse(richText);
            Render();
        }

        private void UpdateMessage()
        {
            SetMessage(text);
        }
        
        private void Update()
        {
            UpdateMessage();
        }

        private void OnRenderObject()
        {
            RebuldLayoutsIfNeed();
        }

        /// <summary>
        /// Logging sink with an empty body, so every Print call has no effect.
        /// </summary>
        public static void Print(string message)
        {
        }
    }
}
