// Stand-in for UnityEngine's asset types: TextAsset holds its file's text; Sprite, Texture, AudioClip and Material
// are blank placeholders carrying their name (there is no art here); ScriptableObject is read from JSON.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        internal TextAsset(string name, string content)
        {
            this.name = name;
            this.content = content;
        }

        public string text
        {
            get { return content; }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }
}
