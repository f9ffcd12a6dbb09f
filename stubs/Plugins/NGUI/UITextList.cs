// NGUI replacement: UITextList, a label that shows the latest entries of a running list of texts (a chat window).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the last maxEntries texts added and shows them in the label, one per line, newest last.
/// </summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int maxEntries = 50;

    List<string> mParagraphs = new List<string>();

    /// <summary>
    /// Adds a text at the end; the oldest goes when there are more than maxEntries.
    /// </summary>
    public void Add(string text)
    {
        mParagraphs.Add(text);

        while (maxEntries > 0 && mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);
        UpdateVisibleText();
    }

    /// <summary>
    /// Removes every text.
    /// </summary>
    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    void UpdateVisibleText()
    {
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
    }
}
