/*
 * Looks up a string by key in the loaded string-to-string data and, when arguments are given,
 * fills them in with string.Format.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	public class AppStrings : GameContextModel<Protobuf.StringToStringDictionaryMessage,AppStrings>
	{
		public string StringForKey (string key) {
			// The null becomes args itself, so the stored value comes back unformatted.
			return StringForKey (key, null);
		}

		public string StringForKey (string key,params object[] args)
		{
			string value = Data.data.GetValueOrDefault (key);
			if (args == null) {
				return value;
			} else {
				return string.Format(value, args);
			}
		}
	}
}
