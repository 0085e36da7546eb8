/*
 * XORs every character of a string with a key to build a new string, and only answers callers from
 * its own assembly.
 */
using System.Reflection;
using System.Text;

internal class Module1
{
    public static string SERT(string text, int key)
    {
        // Any caller from another assembly gets null instead of a string.
        if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
            return null;
        StringBuilder builder = new StringBuilder();
        var array = text;
        var num = 0;
        while (num < array.Length)
        {
            var c = array[num];
            // The XOR result is cast to char, so only the key's low 16 bits affect the output.
            builder.Append((char)(c ^ key));
            num++;
        }

        return builder.ToString();
    }
}
