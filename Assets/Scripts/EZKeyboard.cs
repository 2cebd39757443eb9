/// <summary>
/// Declares a commit callback that receives an IKeyFocusable, a struct of touch-screen keyboard
/// options and flags, and a KeyboardType enum with five values.
/// </summary>
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
public struct KEYBOARD_INFO
{
		public UnityEngine.TouchScreenKeyboardType type;
		public bool autoCorrect;
		public bool multiline;
		public bool secure;
		public bool alert;
		public bool hideInput;
		public int insert;
}
public enum KeyboardType { DEFAULT, NUMBER, PASSWORD, EmailAddress, numbersAndPunctuation }
