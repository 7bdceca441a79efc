using System;

/// <summary>
/// 兩段式昵稱: a random first part followed by a random second part, each picked from a list of
/// words separated by commas or new lines.
/// </summary>
public class NicknameGenerator1 : INicknameGenerator
{
    private static readonly char[] const_Separators = new char[] { ',', '，', '\n', '\r' };

    private string[] m_firstWords;
    private string[] m_secondWords;

    public NicknameGenerator1(string iFirstWords, string iSecondWords)
    {
        m_firstWords = iFirstWords.Split(const_Separators, StringSplitOptions.RemoveEmptyEntries);
        m_secondWords = iSecondWords.Split(const_Separators, StringSplitOptions.RemoveEmptyEntries);
    }

    public string Next()
    {
        return Pick(m_firstWords) + Pick(m_secondWords);
    }

    private static string Pick(string[] iWords)
    {
        if (iWords.Length == 0) { return string.Empty; }
        return iWords[UnityEngine.Random.Range(0, iWords.Length)].Trim();
    }
}
