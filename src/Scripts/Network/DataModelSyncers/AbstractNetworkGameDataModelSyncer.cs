/*
 * Base for syncers that tie one player to one data model, identified on the wire by a short type
 * index. The index is the position of the given name in a lazily built, statically cached list of
 * GameDataModelName constant names. Subclasses implement _Send, and Sync calls it only for a local
 * player that is not being destroyed.
 */
using System;
using UnityEngine;


public abstract class AbstractNetworkGameDataModelSyncer : ICleanup
{
	// Statics
	private static string[] _internalGameDataModelNameOptions;
	protected static string[] _GameDataModelNameOptions { get { return _GetGameDataModelNameOptions(); } }
	
	// Protected Variables
	protected NetPlayer _player;
	protected short _dataModelType;
	protected IDataModel _dataModel;
	
	// Constructor
	public AbstractNetworkGameDataModelSyncer(NetPlayer player, string dataModelType, IDataModel dataModel)
	{
		_player = player;
		
		// Example: a name at position 2 in the constant list gives type 2, while an unknown name
		// gives -1, which fits in a short and makes the constructor throw.
		_dataModelType = (short)Array.IndexOf(_GameDataModelNameOptions, dataModelType);
		if (_dataModelType == -1) {
			throw new Exception("Unknown data model type " + dataModelType + "!");
		}
		
		_dataModel = dataModel;
	}
	
	public virtual void Cleanup()
	{
		_dataModel = null;
	}
	
	public void Sync()
	{
		if (_player != null && !_player.destroying && _player.isLocalPlayer) {
			_Send();
		}
	}
	
	protected abstract void _Send();
	
	
	// Statics
	private static string[] _GetGameDataModelNameOptions()
	{
		if (_internalGameDataModelNameOptions == null) {
			_internalGameDataModelNameOptions = ReflectionUtil.GetConstantNames(typeof(GameDataModelName));
		}
		
		return _internalGameDataModelNameOptions;
	}
}
