// Stand-in for the engine's UI and its text package (TMPro): the text and values that the
// scripts read and write are kept as state; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TMP_InputField : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : Component
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TMP_Dropdown : Component
    {
        public int value;
    }

    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
