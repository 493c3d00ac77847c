using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class TMPExtensions : MonoBehaviour
{
    public TMP_Text myTMPText;

    public void SetTextWithFixedEmojis(string text)
    {
        myTMPText.text = ToUTF32(text);
    }

    public string ToUTF32(string input)
    {
        string output = input;
        Regex pattern = new Regex("\\\\u[0-9a-fA-F]{0,5}");
        while (output.Contains("\\u"))
        {
            output = pattern.Replace(output, match => "\\U" + match.Value.Substring(2).PadLeft(8, '0'), 1);
        }
        return output;
    }
}
