// Stand-in for Steamworks.NET's SteamUtils: call completion and the gamepad text input, which no one types into unless a test sets the text.
using System.Text;

namespace Steamworks
{
	public static class SteamUtils
	{
		// Stand-in only: the text the "user" submits in the gamepad text input; null means the user cancels it.
		public static string StandInEnteredText;

		static string entered;

		public static bool IsAPICallCompleted(SteamAPICall_t hSteamAPICall, out bool pbFailed)
		{
			return SteamAPI.IsCompleted(hSteamAPICall.m_SteamAPICall, out pbFailed);
		}

		// The input is dismissed on the next RunCallbacks.
		public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
		{
			string text = StandInEnteredText;
			if (text != null && text.Length > unCharMax)
			{
				text = text.Substring(0, (int)unCharMax);
			}
			GamepadTextInputDismissed_t dismissed = new GamepadTextInputDismissed_t();
			dismissed.m_bSubmitted = text != null;
			dismissed.m_unSubmittedText = text == null ? 0u : (uint)Encoding.UTF8.GetByteCount(text);
			SteamAPI.Post(dismissed, () => entered = text);
			return true;
		}

		public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
		{
			pchText = string.Empty;
			if (entered == null || Encoding.UTF8.GetByteCount(entered) + 1 > cchText)
			{
				return false;
			}
			pchText = entered;
			return true;
		}

		internal static void Reset()
		{
			entered = null;
		}
	}
}
