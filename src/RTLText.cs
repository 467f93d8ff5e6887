/*
 * Breaks a message into lines for a UI Text. It passes the message through Fa.faConvert, measures
 * a reversed copy with TextGenerator, then cuts the unconverted input at the line start indices
 * found, trims each piece, joins them with CRLF and converts the result again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RTLText : MonoBehaviour
{

    public static void CRTL(Text text,string inputText) 
    {

        string output = string.Empty;
        string sent =Fa.faConvert(inputText);
        TextGenerationSettings setting = text.GetGenerationSettings(text.rectTransform.rect.size);
        TextGenerator generator = new TextGenerator();
        for (int i = sent.Length - 1; i >= 0; i--)
        {
            output = output + sent.Substring(i, 1);
        }
        try
        {
            generator.Populate(output, setting);
        }
        catch (System.Exception)
        {

        }
        output = string.Empty;
        // Each line but the last runs from its start index to the next line's start; the last runs
        // to the end. A single line uses the whole trimmed input.
        for (int j = 0; j < generator.lineCount - 1; j++)
        {
            output = output + inputText.Substring(generator.lines[j].startCharIdx, generator.lines[j + 1].startCharIdx - generator.lines[j].startCharIdx).Trim() + "\r\n";
        }
        if (generator.lineCount > 1)
        {
            output = output + inputText.Substring(generator.lines[generator.lineCount - 1].startCharIdx).Trim();
        }
        if(generator.lineCount==1)
        {
            output = inputText.Trim();
        }
        text.text = Fa.faConvert(output).Trim();
    }
}
