// NGUI replacement: UIFont, a bitmap font. No glyph data stands here: each character is measured as half the line
// height wide, or the full height for wide (CJK and other full-width) characters.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A font the labels print with; it measures and wraps text, or hands the work to its replacement.
/// </summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] int mSize = 20;
    [HideInInspector]
    [SerializeField] UIFont mReplacement;

    /// <summary>
    /// Another font that stands in for this one (the labels keep this font and print with the replacement).
    /// </summary>
    public UIFont replacement
    {
        get { return mReplacement; }
        set
        {
            UIFont rep = value;
            if (rep == this) rep = null;

            if (mReplacement != rep)
            {
                mReplacement = rep;
                MarkAsDirty();
            }
        }
    }

    /// <summary>
    /// The line height in pixels.
    /// </summary>
    public int size
    {
        get { return (mReplacement != null) ? mReplacement.size : mSize; }
        set { mSize = value; }
    }

    /// <summary>
    /// Readies the font for printing: the labels that use it are rebuilt.
    /// </summary>
    public void InitTexture()
    {
        MarkAsDirty();
    }

    /// <summary>
    /// Tells every label that prints with this font to rebuild.
    /// </summary>
    public void MarkAsDirty()
    {
        if (mReplacement != null) mReplacement.MarkAsDirty();

        UILabel[] labels = Object.FindObjectsOfType(typeof(UILabel)) as UILabel[];
        if (labels == null) return;

        foreach (UILabel lbl in labels)
        {
            if (lbl.font != null && lbl.font.References(this)) lbl.MarkAsChanged();
        }
    }

    /// <summary>
    /// Whether this font is the given one or hands its work to it.
    /// </summary>
    public bool References(UIFont font)
    {
        if (font == null) return false;
        if (font == this) return true;
        return (mReplacement != null) ? mReplacement.References(font) : false;
    }

    /// <summary>
    /// The advance of one character, in units of the line height.
    /// </summary>
    static float Advance(char ch)
    {
        // Full-width ranges: Hangul, CJK, kana and full-width forms.
        if ((ch >= 0x1100 && ch <= 0x11FF) || (ch >= 0x2E80 && ch <= 0xA4CF) || (ch >= 0xAC00 && ch <= 0xD7A3) ||
            (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFE30 && ch <= 0xFE4F) || (ch >= 0xFF00 && ch <= 0xFF60) ||
            (ch >= 0xFFE0 && ch <= 0xFFE6))
        {
            return 1f;
        }
        return 0.5f;
    }

    /// <summary>
    /// The size of the printed text in units of the line height (x the widest line, y the number of lines).
    /// </summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;

        float width = 0f;
        float maxWidth = 0f;
        int lines = 1;

        for (int i = 0; i < text.Length; ++i)
        {
            char ch = text[i];

            if (ch == '\n')
            {
                if (width > maxWidth) maxWidth = width;
                width = 0f;
                ++lines;
                continue;
            }

            if (encoding)
            {
                int len = NGUITools.ParseSymbol(text, i);
                if (len > 0)
                {
                    i += len - 1;
                    continue;
                }
            }
            width += Advance(ch);
        }

        if (width > maxWidth) maxWidth = width;
        return new Vector2(maxWidth, lines);
    }

    /// <summary>
    /// Breaks the text into lines no wider than lineWidth (in units of the line height), at spaces where it can;
    /// with maxLineCount above zero the lines after that many are dropped.
    /// </summary>
    public string WrapText(string text, float lineWidth, bool multiline, bool encoding, int maxLineCount)
    {
        if (string.IsNullOrEmpty(text)) return text;

        List<string> lines = new List<string>();
        StringBuilder line = new StringBuilder();
        float width = 0f;
        int lastSpace = -1;

        for (int i = 0; i < text.Length; ++i)
        {
            char ch = text[i];

            if (ch == '\n')
            {
                if (!multiline) break;
                lines.Add(line.ToString());
                line.Length = 0;
                width = 0f;
                lastSpace = -1;
                continue;
            }

            if (encoding)
            {
                int len = NGUITools.ParseSymbol(text, i);
                if (len > 0)
                {
                    line.Append(text, i, len);
                    i += len - 1;
                    continue;
                }
            }

            float adv = Advance(ch);

            if (lineWidth > 0f && width + adv > lineWidth && line.Length > 0)
            {
                if (!multiline) break;

                if (ch == ' ')
                {
                    // The space that breaks the line is dropped.
                    lines.Add(line.ToString());
                    line.Length = 0;
                    width = 0f;
                    lastSpace = -1;
                    continue;
                }

                if (lastSpace > 0)
                {
                    string rest = line.ToString(lastSpace + 1, line.Length - lastSpace - 1);
                    lines.Add(line.ToString(0, lastSpace));
                    line.Length = 0;
                    line.Append(rest);
                    width = CalculatePrintedSize(rest, encoding).x;
                }
                else
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                    width = 0f;
                }
                lastSpace = -1;
            }

            if (ch == ' ') lastSpace = line.Length;
            line.Append(ch);
            width += adv;
        }
        lines.Add(line.ToString());

        if (maxLineCount > 0 && lines.Count > maxLineCount) lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
        return string.Join("\n", lines.ToArray());
    }
}
