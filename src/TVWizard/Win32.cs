/*
 * Declares user32 imports for finding a top-level window by class or title and posting a message
 * to it, plus one message constant.
 */
using System;
using System.Runtime.InteropServices;

namespace TVWizard
{
	internal class Win32
	{
		public const int WM_CUIHOTKEY_TENFT = 1041;

		[DllImport("user32.dll", EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", EntryPoint = "PostMessage")]
		public static extern IntPtr PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
	}
}
