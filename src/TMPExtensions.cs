using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class TMPExtensions : MonoBehaviour
{
    public TMP_Text myTMPText;

    public void SetTextWithFixedEmojis(string text)
    {
        string converted = ToUTF32(text);
        myTMPText.text = converted;
    }

    public string ToUTF32(string input)
    {
        string output = input;
        Regex pattern = new Regex("\\\\u[a-zA-Z0-9]*");
        while (output.Contains("\\u"))
        {
            output = pattern.Replace(output, "\\U000" + output.Substring(output.IndexOf("\\u", StringComparison.Ordinal) + 2, 5), 1);
        }
        return output;
    }
}
