using System.Collections.Generic;
using System.Text;

/// <summary>
/// Prepares Persian and Arabic text for a renderer that draws left to right: each letter takes its
/// joined form (isolated, final, initial or medial) and each line is reversed so that it reads
/// right to left, while runs of digits and Latin letters keep their own order.
/// </summary>
public static class Fa
{
    /// <summary>
    /// Letter, its first presentation form and how many forms follow it in the order isolated,
    /// final, initial, medial: 1 for a letter that joins neither side, 2 for one that joins only
    /// the letter before it, 4 for one that joins both sides.
    /// </summary>
    private static readonly int[] table =
    {
        0x0621, 0xFE80, 1, 0x0622, 0xFE81, 2, 0x0623, 0xFE83, 2, 0x0624, 0xFE85, 2,
        0x0625, 0xFE87, 2, 0x0626, 0xFE89, 4, 0x0627, 0xFE8D, 2, 0x0628, 0xFE8F, 4,
        0x0629, 0xFE93, 2, 0x062A, 0xFE95, 4, 0x062B, 0xFE99, 4, 0x062C, 0xFE9D, 4,
        0x062D, 0xFEA1, 4, 0x062E, 0xFEA5, 4, 0x062F, 0xFEA9, 2, 0x0630, 0xFEAB, 2,
        0x0631, 0xFEAD, 2, 0x0632, 0xFEAF, 2, 0x0633, 0xFEB1, 4, 0x0634, 0xFEB5, 4,
        0x0635, 0xFEB9, 4, 0x0636, 0xFEBD, 4, 0x0637, 0xFEC1, 4, 0x0638, 0xFEC5, 4,
        0x0639, 0xFEC9, 4, 0x063A, 0xFECD, 4, 0x0641, 0xFED1, 4, 0x0642, 0xFED5, 4,
        0x0643, 0xFED9, 4, 0x0644, 0xFEDD, 4, 0x0645, 0xFEE1, 4, 0x0646, 0xFEE5, 4,
        0x0647, 0xFEE9, 4, 0x0648, 0xFEED, 2, 0x0649, 0xFEEF, 2, 0x064A, 0xFEF1, 4,
        0x067E, 0xFB56, 4, 0x0686, 0xFB7A, 4, 0x0698, 0xFB8A, 2, 0x06A9, 0xFB8E, 4,
        0x06AF, 0xFB92, 4, 0x06C0, 0xFBA4, 2, 0x06CC, 0xFBFC, 4
    };

    private static Dictionary<char, int> forms;

    public static string faConvert(string Text)
    {
        if (forms == null)
        {
            Dictionary<char, int> f = new Dictionary<char, int>();
            for (int i = 0; i < table.Length; i += 3)
                f[(char)table[i]] = i;
            forms = f;
        }
        string[] lines = Text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            bool cr = line.EndsWith("\r");
            if (cr)
                line = line.Substring(0, line.Length - 1);
            lines[i] = reverse(shape(line)) + (cr ? "\r" : string.Empty);
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Replaces each letter with its joined form, in reading order, one letter out for each letter
    /// in: RTLText maps line breaks back onto its input by position.
    /// </summary>
    private static string shape(string s)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            int t;
            if (!forms.TryGetValue(c, out t))
            {
                sb.Append(c);
                continue;
            }
            bool before = joinsNext(s, i);
            int count = table[t + 2];
            bool after = count == 4 && joinsPrevious(s, i);
            int form = 0;
            if (before && after)
                form = 3;
            else if (after)
                form = 2;
            else if (before && count > 1)
                form = 1;
            sb.Append((char)(table[t + 1] + form));
        }
        return sb.ToString();
    }

    /// <summary>
    /// True when the letter before position i (marks skipped) joins the letter after it.
    /// </summary>
    private static bool joinsNext(string s, int i)
    {
        for (int j = i - 1; j >= 0; j--)
        {
            if (mark(s[j]))
                continue;
            if (s[j] == '\u0640')
                return true;
            int t;
            return forms.TryGetValue(s[j], out t) && table[t + 2] == 4;
        }
        return false;
    }

    /// <summary>
    /// True when the letter after position i (marks skipped) joins the letter before it.
    /// </summary>
    private static bool joinsPrevious(string s, int i)
    {
        for (int j = i + 1; j < s.Length; j++)
        {
            if (mark(s[j]))
                continue;
            if (s[j] == '\u0640')
                return true;
            int t;
            return forms.TryGetValue(s[j], out t) && table[t + 2] > 1;
        }
        return false;
    }

    /// <summary>
    /// Vowel marks sit on a letter and do not break its joining.
    /// </summary>
    private static bool mark(char c)
    {
        return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
    }

    /// <summary>
    /// Reverses a line, keeping each run of digits and Latin letters (with the spaces and signs
    /// between them) in its own order, and mirroring brackets outside such runs.
    /// </summary>
    private static string reverse(string s)
    {
        StringBuilder sb = new StringBuilder();
        int i = s.Length - 1;
        while (i >= 0)
        {
            if (!leftToRight(s[i]))
            {
                sb.Append(mirror(s[i]));
                i--;
                continue;
            }
            // The run ends at i; it starts at its first left-to-right character with no Persian
            // letter in between.
            int start = i;
            for (int j = i - 1; j >= 0 && !rightToLeft(s[j]); j--)
            {
                if (leftToRight(s[j]))
                    start = j;
            }
            sb.Append(s, start, i - start + 1);
            i = start - 1;
        }
        return sb.ToString();
    }

    private static bool leftToRight(char c)
    {
        return char.IsDigit(c) || (char.IsLetter(c) && !rightToLeft(c));
    }

    private static bool rightToLeft(char c)
    {
        return (c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c)) || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
    }

    private static char mirror(char c)
    {
        switch (c)
        {
            case '(':
                return ')';
            case ')':
                return '(';
            case '[':
                return ']';
            case ']':
                return '[';
            case '{':
                return '}';
            case '}':
                return '{';
            case '<':
                return '>';
            case '>':
                return '<';
            default:
                return c;
        }
    }
}
