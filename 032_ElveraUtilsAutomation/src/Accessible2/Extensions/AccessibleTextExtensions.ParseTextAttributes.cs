using System.Collections.Generic;
using Elvera.Utils.Automation.Utils;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2.Extensions
{
    public static partial class AccessibleTextExtensions
    {
        /// <summary>
        /// The attributes of the text run holding offset, by name.
        /// </summary>
        public static Dictionary<string, string> ParseTextAttributes(this IAccessibleText accessibleText, int offset)
        {
            return Accessible2AttributesParser.ParseAttributes(accessibleText.attributes(offset, out _, out _));
        }
    }
}
