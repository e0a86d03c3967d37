using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

//Keyboard filter that queues typed characters and modifier key presses
public sealed partial class KeyboardMessageFilter : IMessageFilter
{
	//Modifier keys that are currently held down
	private KeyModifiers ModifiersDown;
	
	//Turns the whole filter on or off
	private bool Active;
	
	//Passes handled key-down messages on to TranslateMessage
	private bool Paused;

	//Stores and manages the character buffer.
	private BufferList<CharEntry> CharacterBuffer;
	
	//Used to generate the final text string for easy processing on the
	//"receive" side for the user.
	private StringBuilder TextBuffer;
	
	/// <summary>
	/// Used only when paused, to still generate WM_CHAR for a key-down message the filter has
	/// already swallowed.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "TranslateMessage")]
	protected static extern bool TranslateMessage(ref Message msg);
	
	
	/// <summary>
	/// Starts inactive and not paused, with an empty character queue and text buffer.
	/// </summary>
	public KeyboardMessageFilter()
	{
		SetEventQueue(new BufferList<CharEntry>(16));
		SetTextBuffer(new StringBuilder());
	}//fend
	
	
	//ACCESSORS: setters and getters
	
	public bool GetActive()
	{ return Active; }
	
	public void SetActive(bool value)
	{ Active = value; }
	
	public bool GetPaused()
	{ return Paused; }
	
	public void SetPaused(bool value)
	{ Paused = value; }
	
	
	public BufferList<CharEntry> GetEventQueue()
	{ return CharacterBuffer; }
	
	private void SetEventQueue(BufferList<CharEntry> value)
	{ CharacterBuffer = value; }
	
	
	//Additional Methods
	public int GetQueuedCount()
	{ return this.GetEventQueue().GetCount(); }
	
	
	public StringBuilder GetTextBuffer()
	{ return TextBuffer; }
	
	private void SetTextBuffer(StringBuilder value)
	{ TextBuffer = value; }
	
	//Extra methods
	public string TakeText()
	{
		string r = this.GetTextBuffer().ToString();
		// Empties the text in place, so later reads of the same StringBuilder see it cleared.
		this.GetTextBuffer().Length = 0;
		
		return r;
	}//end.


	/// <summary>
	/// Filters out a message before it is dispatched.
	/// </summary>
	bool IMessageFilter.PreFilterMessage(ref Message m)
	{
		//Stores special keystates for the modifier messages
		CharEntry leftControl, rightControl, leftAlt, rightAlt, leftShift, rightShift, character;
		
		
		//Converts the keystate into a normal char if it is possible
		char KeyChar;
		
		//Lets every message through while the filter is off.
		if (GetActive() == false)
			return false;
		
		
		switch(m.Msg)
		{
			case (int)WindowMessage.WM_KEYDOWN:
			case (int)WindowMessage.WM_SYSKEYDOWN:
				//Ignore auto-repeats of a key that was already down
				if (((int)m.LParam & 0x40000000) == 0)
				{
					switch((int)m.WParam)
					{
						case (int)VirtualKey.Control:
							//Left key unless the extended-key bit is set
							if (((int)m.LParam & 0x01000000) == 0)
							{
								// The modifier entry is pushed with the state from before this
								// press, and the flag is set only afterwards, so the entry never
								// lists itself.
								leftControl = new CharEntry();
								leftControl.Symbol = '\u00A2';
								leftControl.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref leftControl);
								
								ModifiersDown |= KeyModifiers.LeftButtonControl;
							}
							else
							{
								rightControl = new CharEntry();
								rightControl.Symbol = '\u00A3';
								rightControl.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref rightControl);
								
								ModifiersDown |= KeyModifiers.RightButtonControl;
							}
							
							break;
							
						case (int)VirtualKey.Alt:
							//Left key unless the extended-key bit is set
							if (((int)m.LParam & 0x01000000) == 0)
							{
								leftAlt = new CharEntry();
								leftAlt.Symbol = '\u00A4';
								leftAlt.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref leftAlt);
								
								ModifiersDown |= KeyModifiers.LeftButtonAlt;
							}
							else
							{
								rightAlt = new CharEntry();
								rightAlt.Symbol = '\u00A5';
								rightAlt.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref rightAlt);
								
								ModifiersDown |= KeyModifiers.RightButtonAlt;
							}
							
							break;


						case (int)VirtualKey.Shift:
							//Left key unless the extended-key bit is set
							if (((int)m.LParam & 0x01000000) == 0)
							{
								leftShift = new CharEntry();
								leftShift.Symbol = '\u00A0';
								leftShift.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref leftShift);
								
								ModifiersDown |= KeyModifiers.LeftButtonShift;
							}
							else
							{
								rightShift = new CharEntry();
								rightShift.Symbol = '\u00A1';
								rightShift.Modifiers = ModifiersDown;	// Continue with the old modifier state.

								//Append message:
								GetEventQueue().Push(ref rightShift);
								
								ModifiersDown |= KeyModifiers.RightButtonShift;
							}
							
							break;
					}
				}
				
				// Returning true consumes the message; TranslateMessage is called first so a
				// paused filter still produces WM_CHAR.
				if (GetPaused())
					TranslateMessage(ref m);
				
				return true;
				//- - - - - - - - - - -
				

			case (int)WindowMessage.WM_KEYUP:
			case (int)WindowMessage.WM_SYSKEYUP:
				// Key-up only clears modifier flags and queues nothing.
				switch((int)m.WParam)
				{
					case (int)VirtualKey.Control:
						//Left key unless the extended-key bit is set
						if (((int)m.LParam & 0x01000000) == 0)
							ModifiersDown &= ~KeyModifiers.LeftButtonControl;

						else
							ModifiersDown &= ~KeyModifiers.RightButtonControl;

						break;
						
					case (int)VirtualKey.Alt:
						//Left key unless the extended-key bit is set
						if (((int)m.LParam & 0x01000000) == 0)
							ModifiersDown &= ~KeyModifiers.LeftButtonAlt;

						else
							ModifiersDown &= ~KeyModifiers.RightButtonAlt;
						
						break;


					case (int)VirtualKey.Shift:
						//Left key unless the extended-key bit is set
						if (((int)m.LParam & 0x01000000) == 0)
							ModifiersDown &= ~KeyModifiers.LeftButtonShift;

						else
							ModifiersDown &= ~KeyModifiers.RightButtonShift;
						
						break;
				}

				return true;
				//- - - - - - - - - -

			case (int)WindowMessage.WM_CHAR:
				KeyChar = (char)(int)m.WParam;

				// With only Control held the message carries a control code;
				// shift it back up into the letter range, i.e. 1 + 64 = 'A'.
				if (ModifiersDown == KeyModifiers.LeftButtonControl
				||  ModifiersDown == KeyModifiers.RightButtonControl)
					KeyChar = (char)(KeyChar + 64);

				// Control codes other than newline, return, tab and backspace are dropped, and
				// break falls to return false, so those messages still go on to dispatch.
				if (KeyChar < 32 && KeyChar != '\n' && KeyChar != '\r' && KeyChar != '\t' && KeyChar != 8)
					break;   // Only allow alphanumeric + (delete) + tab + \n

				//Finish it
				character = new CharEntry();
				character.Symbol = KeyChar;
				character.Modifiers = ModifiersDown;
				
				GetEventQueue().Push(ref character);
				

				// Converting carriage returns into newlines.
				if (KeyChar == '\r')
					KeyChar = '\n';
				
				GetTextBuffer().Append(KeyChar);
				return true;
				//- - - - - - - - - -
				
			case (int)WindowMessage.WM_ACTIVATE:  // When the form changed, we need to reset the keyboard.
				// Only reset if we are truely detached.
				if (((int)m.WParam & 0xffff) == 0)  // Detached.
					ModifiersDown = KeyModifiers.None;
				break;
		}

		return false;
	}
}


//Modifier keys held down, as flags
[System.Flags]
public enum KeyModifiers
{
	None = 0,
	LeftButtonControl = 1,
	RightButtonControl = 2,
	LeftButtonAlt = 4,
	RightButtonAlt = 8,
	LeftButtonShift = 16,
	RightButtonShift = 32,
}

//Win32 window messages the filter reads
public enum WindowMessage
{
	WM_ACTIVATE = 0x0006,
	WM_KEYDOWN = 0x0100,
	WM_KEYUP = 0x0101,
	WM_CHAR = 0x0102,
	WM_SYSKEYDOWN = 0x0104,
	WM_SYSKEYUP = 0x0105,
}

//Win32 virtual-key codes of the modifier keys
public enum VirtualKey
{
	Shift = 0x10,
	Control = 0x11,
	Alt = 0x12,
}
