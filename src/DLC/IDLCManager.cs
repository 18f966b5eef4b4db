using System;
using System.Collections.Generic;

/// <summary>
/// Platform specific downloadable content handling. DLCManager forwards to one implementation.
/// </summary>
public interface IDLCManager
{
	event Action returnFromStore;

	void Init();
	void Cleanup();

	/// <summary>Maps a DLC pack name to the platform's id of it.</summary>
	void AddDLCMapping(string name, object id);

	/// <returns>The names of the DLC packs the user owns.</returns>
	List<string> CheckDLC();

	void OpenStore();
}
