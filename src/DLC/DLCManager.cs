/*
 * Fronts a platform-specific IDLCManager given through SetImplementation. Init, CheckDLC,
 * AddDLCMapping and OpenStore pass their calls on to it, or log a warning when none is set. Packs
 * are registered by name, and CheckDLC unlocks each registered pack whose name matches an id the
 * implementation reports. The implementation's returnFromStore is raised again as this class's own
 * event, so SetImplementation must run before that event can fire; Cleanup detaches the handler
 * and cleans up the implementation.
 */
using System;
using System.Collections.Generic;

public class DLCManager : Singleton<DLCManager>, IDLCManager
{	
	public event Action returnFromStore;
	
	/// <summary>
	/// Null until SetImplementation runs; each method that forwards a call checks it first.
	/// </summary>
	private IDLCManager _implementation;
	
	private Dictionary<string, AbstractDLCPack> _dlcPacks = new Dictionary<string, AbstractDLCPack>();
	
	public void Init()
	{
		if(_implementation != null)
		{
			_implementation.Init();
		}else
		{
			UnityEngine.Debug.LogWarning("No implementation set for DLC Manager");
		}
	}
	
	public override void Cleanup()
	{
		if(_implementation != null)
		{
			_implementation.returnFromStore -= _HandleReturnFromStore;
			_implementation.Cleanup();
		}
	}
	
	public void SetImplementation(IDLCManager implementation)
	{
		_implementation = implementation;
		_implementation.returnFromStore += _HandleReturnFromStore;
	}
	
	public void RegisterDLCPack(string dlcName, AbstractDLCPack dlcPack)
	{
		// Dictionary.Add throws on a name that is already registered, so each pack name must be
		// unique.
		_dlcPacks.Add(dlcName, dlcPack);
	}
	
	public List<string> CheckDLC()
	{
		if(_implementation != null)
		{
			var IAPs = _implementation.CheckDLC();
			if(IAPs != null)
			{
				foreach(string iap in IAPs)
				{
					_Unlock(iap);
				}
			}
		}else
		{
			UnityEngine.Debug.LogWarning("No implementation set for DLC Manager");
		}

		return null;
	}

	public void AddDLCMapping(string name, object id)
	{
		if(_implementation != null)
		{
			_implementation.AddDLCMapping(name, id);
		}else
		{
			UnityEngine.Debug.LogWarning("No implementation set for DLC Manager");
		}
	}

	public void OpenStore()
	{
		if(_implementation != null)
		{
			_implementation.OpenStore();
		}else
		{
			UnityEngine.Debug.LogWarning("No implementation set for DLC Manager");
		}
	}
	
	private void _Unlock(string id)
	{
		// Reported ids that have no registered pack do nothing; packs that are already unlocked
		// return early inside Unlock.
		if(_dlcPacks.ContainsKey(id))
		{
			_dlcPacks[id].Unlock();
		}
	}

	private void _OnReturnFromStore()
	{
		if(returnFromStore != null)
		{
			returnFromStore();
		}
	}
	
	private void _HandleReturnFromStore()
	{
		_OnReturnFromStore();
	}
}
