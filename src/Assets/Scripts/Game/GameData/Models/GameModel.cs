/*
 * Registry of data models keyed by string id, also kept in insertion order in values. A duplicate
 * id throws. Looking up an unknown id returns null, or default(T) for the typed lookup. Cleanup
 * calls Cleanup on each registered model.
 */
using System.Collections.Generic;
using System;

public class GameModel : ICleanup
{
    public List<IDataModel> values{ get; private set; }
	private Dictionary<string, IDataModel> _dataModels = new Dictionary<string, IDataModel>();

	public GameModel()
	{
        values = new List<IDataModel>();
	}

	public void Cleanup()
	{
		foreach(IDataModel dataModel in _dataModels.Values)
		{
            dataModel.Cleanup();
		}
	}
	
	public void AddDataModel(string id, IDataModel dataModel)
	{
		if(_dataModels.ContainsKey(id))
		{
			throw new Exception("DataModel with id " + id + " already exists, no duplicate data models allowed");
		}
		
		_dataModels.Add(id, dataModel);
		// Both the dictionary and the ordered list get the model, so values follows registration
		// order.
		values.Add(dataModel);
	}
	
	public IDataModel GetDataModel(string id)
	{
		if(_dataModels.ContainsKey(id))
		{
			return _dataModels[id];
		}
		
		return null;
	}

	/// <summary>
	/// A missing id yields default(T), but an id that holds a model of another type throws instead
	/// of returning null.
	/// </summary>
	public T GetDataModel<T>(string id)
	{
		if(_dataModels.ContainsKey(id))
		{
		    IDataModel dataModel = _dataModels[id];
		    if(dataModel is T)
		    {
		        return (T)_dataModels[id];
            }
		    throw new Exception("DataModel is not of expected type");
		}
		
		return default(T);
	}

    public bool ContainsDataModel(string id)
    {
        return _dataModels.ContainsKey(id);
    }
}
