/*
 * Converts text to Latin letters one character at a time. Characters in the
 * HANG_INITIAL..HANG_FINAL range become romanized syllables built from three table lookups, and
 * all other characters are copied unchanged.
 */
using System;
using System.Text;

namespace manager
{
    public static class Romanization
    {
        public static string Convert(string input)
        {
            return Korean.Convert(input);
        }

        private static class Korean
        {
            private static string[] chosungtbl = { "g", "kk", "n", "d", "tt", "r", "m", "b", "pp", "s", "ss", "", "j", "jj", "ch", "k", "t", "p", "h" };
            private static string[] jungsungtbl = { "a", "ae", "ya", "yae", "eo", "e", "yeo", "ye", "o", "wa", "wae", "oe", "yo", "u", "wo", "we", "wi", "yu", "eu", "ui", "i" };
            private static string[] jongsungtbl = { "", "k", "kk", "ks", "n", "nj", "nh", "t", "l", "lk", "lm", "lp", "ls", "lt", "lp", "lh", "m", "p", "ps", "s", "ss", "ng", "j", "ch", "k", "t", "p", "h" };

            internal static string Convert (string input)
            {
                string output = "";
                foreach (char c in input)
                {
                    int i = (int)c;
                    const int HANG_INITIAL = 44032;
                    const int HANG_FINAL = 55203;
                    if (HANG_INITIAL <= i && i <= HANG_FINAL)
                    {
                        // The offset splits into three table indices using the table lengths 28
                        // and 21: jong = i % 28, jung = i / 28 % 21, cho = i / 588. Offset 600
                        // gives jong 12 ("ls"), jung 0 ("a") and cho 1 ("kk"), so "kkals". The
                        // highest offset, 11171, gives cho 18, the last of the 19 initial entries.
                        i = i - HANG_INITIAL;
                        int jongi = i % jongsungtbl.Length;
                        int jungi = i / jongsungtbl.Length % jungsungtbl.Length;
                        int chosungi = i  / (jungsungtbl.Length * jongsungtbl.Length);
                        string korean = chosungtbl[chosungi] + jungsungtbl[jungi] + jongsungtbl[jongi];
                        if (korean.Length > 0)
                        {
                            // Only each syllable's first letter is uppercased, so offset 600
                            // appends "Kkals", and consecutive syllables run together with no
                            // separator.
                            output += Char.ToUpper(korean[0]);
                            output += korean.Substring(1);
                        }
                    }
                    else
                        output += c;
                }

                return output;
            }
        }
    }
}
