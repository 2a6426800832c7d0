/**公式文本库*/
[System.Serializable]
public class LanguageData : ILanguageData
{
    /// <summary>
    /// Each class exposes its own array through GetLanguages, returned as the field itself, null if
    /// never filled; only LanguageData is marked Serializable.
    /// </summary>
    public Multi_Language_Text[] languageText;

    public Multi_Language_Text[] GetLanguages()
    {
        return languageText;
    }
}

/**公式文本库*/
public class AnswerLanguage : ILanguageData
{
    /// <summary>
    /// Answer-game texts.
    /// </summary>
    public Multi_Language_Text[] answerLanguage;

    public Multi_Language_Text[] GetLanguages()
    {
        return answerLanguage;
    }
}

/**引导文本*/
public class GuideLanguageText : ILanguageData
{
    public Multi_Language_Text[] guideLanguageText;
    public Multi_Language_Text[] GetLanguages()
    {
        return guideLanguageText;
    }
}

///**UI文本*/
public class OhterLanguageText_UI_Msg : ILanguageData
{
    public Multi_Language_Text[] ohterLanguageText_UI_Msg;
    public Multi_Language_Text[] GetLanguages()
    {
        return ohterLanguageText_UI_Msg;
    }
}

///**提示文字*/
public class OhterLanguageText : ILanguageData
{
    public Multi_Language_Text[] ohterLanguageText;
    public Multi_Language_Text[] GetLanguages()
    {
        return ohterLanguageText;
    }
}

/// <summary>
/// Dialogue popup texts, served the same way as the other groups.
/// </summary>
public class DialoguePopLanguages : ILanguageData
{
    public Multi_Language_Text[] dialoguePopLanguages;
    public Multi_Language_Text[] GetLanguages()
    {
        return dialoguePopLanguages;
    }
}

/// <summary>
/// Another text group with the same shape.
/// </summary>
public class LanguagesGA : ILanguageData
{
    public Multi_Language_Text[] languagesGA;
    public Multi_Language_Text[] GetLanguages()
    {
        return languagesGA;
    }
}
