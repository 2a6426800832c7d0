// Stand-in for UnityEngine's Font: glyph metrics estimated from the font size (no font files).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0
    }

    // Stand-in for UnityEngine's CharacterInfo: the metrics of one glyph.
    public struct CharacterInfo
    {
        public int advance;
        public int glyphHeight;
    }

    public class Font : Object
    {
        // The font a new Text starts with, as Unity's built-in Arial.
        internal static readonly Font Default = new Font { name = "Arial" };

        // Every glyph is always at hand here, so there is nothing to render first.
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
        }

        // A narrow (Latin) character is half the size wide, any other a full size wide.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo
            {
                advance = ch < 0x2E80 ? (size + 1) / 2 : size,
                glyphHeight = size
            };
            return true;
        }
    }
}
