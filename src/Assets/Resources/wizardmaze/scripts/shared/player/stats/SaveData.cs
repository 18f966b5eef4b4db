/*
 * Groups save models under string ids and serializes them into one Hashtable tagged with a version
 * entry, loading back only ids that are registered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaveData {
    private const string _VERSION = "version";

    private Dictionary<string, AbstractSaveModel> _saveModels;

    public SaveData() {
        _saveModels = new Dictionary<string, AbstractSaveModel>();
    }

    public void RegisterSaveModel(string id, AbstractSaveModel saveModel) {
        if(!_saveModels.ContainsKey(id)) {
            _saveModels.Add(id, saveModel);
        } else {
            Debug.LogWarning("SaveData already contains a SaveModel with id: " + id);
        }
    }

    public T GetSaveModelByID<T>(string id) where T : AbstractSaveModel {
        if(_saveModels.ContainsKey(id)) {
            AbstractSaveModel saveModel = _saveModels[id];
            // Returns null for an unknown id but throws when the id exists with another type.
            if(saveModel is T) {
                return (T)_saveModels[id];
            }
            throw new System.Exception("SaveModel with id: " + id + " is not of expected type.");
        }
        return null;
    }

    /// <summary>
    /// The clone gets its own dictionary but holds the same model instances, so a model registered
    /// on either one afterwards is not shared, while the existing ones are.
    /// </summary>
    public SaveData Clone() {
        SaveData clone = new SaveData();
        foreach(KeyValuePair<string, AbstractSaveModel> entry in _saveModels) {
            clone._saveModels.Add(entry.Key, entry.Value);
        }
        return clone;
    }

    public Hashtable Serialize() {
        Hashtable data = new Hashtable();
        // A model registered under the id "version" would make the later Add throw on the
        // duplicate key.
        data.Add(_VERSION, "01.10");
        foreach(KeyValuePair<string, AbstractSaveModel> entry in _saveModels) {
            data.Add(entry.Key, entry.Value.Serialize());
        }
        return data;
    }

    public void Deserialize(object data) {
        if(data is Hashtable) {
            Hashtable saveData = (Hashtable) data;
            foreach(object key in saveData.Keys) {
                // Skips the version entry unless a model uses that id, and also skips unknown ids
                // and values that are not Hashtables.
                if(_saveModels.ContainsKey(key.ToString()) && saveData[key] is Hashtable) {
                    _saveModels[key.ToString()].Deserialize((Hashtable)saveData[key]);
                }
            }
        }
    }
}
