/*
 * Each frame rebuilds an underline string for a Text by summing its glyph advances and filling
 * that width with '_' characters from a second Text. The underscore's advance is measured once, at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测试通过字体类固定长度
/// </summary>
public class FontLengthTest : MonoBehaviour
{
    public Text _Text;

    public Text _UnderLine;

    float _ContentWidth; //容器宽度

    int totalAdvance; //总长度

    int advanceUnderline; //下划线长度

    void Start()
    {
        InitOnResize();
    }

    void InitOnResize()
    {
        Debug.Log("Inited");
        _ContentWidth = _Text.GetComponent<RectTransform>().rect.width;
        // The glyph must be requested into the font texture first, or GetCharacterInfo finds no
        // data for it.
        _UnderLine.font.RequestCharactersInTexture("_", _UnderLine.fontSize, _UnderLine.fontStyle);
        _UnderLine.font.GetCharacterInfo('_', out CharacterInfo info, _UnderLine.fontSize, _UnderLine.fontStyle);
        advanceUnderline = info.advance;
        Debug.Log(info.glyphHeight);
    }

    void UpdateRender()
    {
        if (advanceUnderline <= 0)
        {
            Debug.Log("Error advance");
            return;
        }

        totalAdvance = 0;

        string str = _Text.text;

        foreach (char c in str)
        {
            _Text.font.GetCharacterInfo(c, out CharacterInfo info, _Text.fontSize, _Text.fontStyle);
            totalAdvance += info.advance;
        }

        int underLineTime = 0;
        // The underscore count rounds up: a total advance of 25 with an underscore advance of 10
        // loops three times. The guard above keeps a zero advance from looping forever.
        while (totalAdvance > 0)
        {
            totalAdvance -= advanceUnderline;
            underLineTime++;
        }

        _UnderLine.text = new string('_', underLineTime);
    }

    void Update()
    {
        UpdateRender();
    }
}
