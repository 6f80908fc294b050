/*
 * Turns Base64 text into a UTF-8 string; input that is not valid Base64 throws FormatException.
 */
using System;
using System.Text;

namespace dalvinor
{
    public class security
    {
        //配置文件中的publickey2以Base64(UTF-8)保存
        public static string decode(string str)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }
    }
}
