/*
 * Base for objects that build one GameObject for a message. Render stores whatever the subclass's
 * RenderObject returns in renderObject, and Dispose passes that stored object to
 * EmojiMessage.DestroyInstance unless a subclass overrides DisposeObject.
 */
using UnityEngine;
namespace Emoji
{
    public abstract class IMessageCreator
    {
        public GameObject renderObject { get; private set; }
        public string _Message;

        public EmojiMessage _EmojiCtrl;

        public abstract MessageCreatorType _Type { get; }

        protected abstract GameObject RenderObject();

        protected virtual void DisposeObject()
        {
            EmojiMessage.DestroyInstance(this.renderObject);
        }

        public void Render()
        {
            this.renderObject = this.RenderObject();
            // The ?. lets a null result from RenderObject still log instead of throwing.
            EmojiMessage.Print("renderObject = "+ this.renderObject?.name);
        }
        public void Dispose()
        {
            this.DisposeObject();
        }
    }
}
