/*
 * IDLCManager for desktop, with no store calls. CheckDLC reports one fixed pack id only when the
 * debug unlock setting is on, and OpenStore shows a connection-problem popup that is torn down
 * when it closes.
 */
using System;
using System.Collections.Generic;

public class PCDLCManager : IDLCManager
{
	private MessagePopup _messagePopup;
	
	public event Action returnFromStore;
	
	private Dictionary<string, string> _dlcMapping = new Dictionary<string, string>();

	public void Init()
	{}
	
	public void Cleanup()
	{}

	public void AddDLCMapping(string name, object id)
	{
		// Ids that are not strings are skipped without any warning.
		if(id is string)
		{
			_dlcMapping.Add(name, id as string);
		}
	}

	public List<string> CheckDLC()
	{
		var result = new List<string>();
		
		if(Settings.debug.unlockDLC)
		{
			result.Add("TRICKYTOWERSPK01");
		}
		
		// An empty list, not null, when the debug setting is off, so DLCManager's loop simply
		// unlocks nothing.
		return result;
	}

	public void OpenStore()
	{
		_messagePopup = new MessagePopup(
			LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"),
			LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE"),
			false
		);

		// The close handler unsubscribes, cleans up the popup and clears the field.
		_messagePopup.close += _HandleMessagePopupClosed;
		_messagePopup.Open();
	}

	private void _OnReturnFromStore()
	{
		if(returnFromStore != null)
		{
			returnFromStore();
		}
	}
	
	private void _CleanupMessagePopup()
	{
		if(_messagePopup != null)
		{
			_messagePopup.close -= _HandleMessagePopupClosed;
			_messagePopup.Cleanup();
			_messagePopup = null;
		}
	}
	
	private void _HandleMessagePopupClosed(BasePopup obj)
	{
		_CleanupMessagePopup();
	}
}
