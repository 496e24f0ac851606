/*
 * Formats typed digits as a "(123) 456-7890" style phone number and rejects anything that isn't a
 * digit. The loop runs i from 0 to the current text length, but a case appends only when i equals
 * that length. So each keystroke adds the new digit at the end, with any punctuation due at that
 * spot, and pos ends at the value set by the last case visited.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (!(ch >= '0' && ch <= '9'))
                return (char)0;

            // Example: "(12" has length 3, so cases 0 to 3 run; case 3 appends ch + ") ", giving
            // "(123) ", and sets pos to 6.
            int length = text.Length;

            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // An empty text gets "(" first, so the first digit lands at index 1.
                    case 0:
                        if (i == length)
                            text += "(" + ch;
                        pos = 2;
                        continue;
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        continue;
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        continue;
                    case 3:
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        continue;
                    // Cases 4, 5 and 9 cover text that stops just before punctuation, e.g. "(123"
                    // of length 4 becomes "(123) " plus the digit.
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        continue;
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        continue;
                    case 6:
                        if (i == length)
                            text += ch;
                        pos = 7;
                        continue;
                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        continue;
                    // Example: "(123) 45" has length 8, so the digit and "-" are appended, giving
                    // "(123) 456-" with pos 10.
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        continue;
                    case 9:
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        continue;
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;
                        continue;
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        continue;
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        continue;
                    // With 14 or more characters no case matches i == length: nothing is appended,
                    // pos ends at 14, and ch is still returned.
                    case 13:
                        if (i == length)
                            text += ch;
                        pos = 14;
                        continue;
                }
            }
            return ch;
        }
    }
}
