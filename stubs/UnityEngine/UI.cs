// Stand-in for Unity's UI package and TextMeshPro, not those packages: a dropdown that holds its
// options and value, and texts that hold their text.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> options)
        {
            this.options.AddRange(options.Select(text => new OptionData { text = text }));
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
