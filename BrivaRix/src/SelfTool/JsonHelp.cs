/*
 * Re-indents JSON text with four spaces by parsing it into a generic object and serializing it
 * back; input that parses to null is returned unchanged.
 */
using Newtonsoft.Json;
using System.IO;

namespace SelfTool {
	public class JsonHelp  {


		public static string ConvertJsonString(string str)
		{
			//格式化json字符串
			JsonSerializer serializer = new JsonSerializer();
			TextReader tr = new StringReader(str);
			JsonTextReader jtr = new JsonTextReader(tr);
			object parsed = serializer.Deserialize(jtr);
			// Invalid JSON throws from Deserialize instead of reaching this check.
			if(parsed != null)
			{
				StringWriter textWriter = new StringWriter();
				JsonTextWriter jsonWriter = new JsonTextWriter (textWriter)
				{
					Formatting = Formatting.Indented,
					Indentation = 4,
					IndentChar = ' '
				};
				serializer.Serialize(jsonWriter, parsed);
				return textWriter.ToString();
			}
			else
			{
				return str;
			}
		}
	}

}
