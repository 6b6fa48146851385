/*
 * Recovers text by XORing each character with an integer key, answering only calls made from
 * inside this same assembly.
 */
using System.Reflection;
using System.Text;
using System.Linq;
using System.Security.Cryptography;


internal class Module1
{
    public static string DecodeString(string text, int key)
    {
        // Returns null whenever the calling assembly's full name differs from this one's.
        if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName) return null;
        var result = new StringBuilder();
        var source = text;
        for (var i = 0; i < source.Length; i++)
        {
            var c = source[i];
            // The XOR widens the char to int, and the cast back keeps only the low 16 bits of the
            // result.
            result.Append((char)(c ^ key));
        }
        return result.ToString();
    }
}
