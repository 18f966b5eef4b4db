/*
 * Keeps one SaveData per user. Models are registered on a template, and each user added through
 * UserManager gets a clone of it. SaveUser and LoadUser pass that user's data through the user's
 * own Save and Load. Init must run before any registration or user event, since it creates the
 * template and subscribes to UserManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveDataManager : Singleton<SaveDataManager> {
    private SaveData _emptySaveData;
    private Dictionary<IUser, SaveData> _userSaveData = new Dictionary<IUser, SaveData>();

    public void Init() {
        MonoBehaviourSingleton<UserManager>.instance.userAdded += _HandleUserAdded;
        MonoBehaviourSingleton<UserManager>.instance.userRemoved += _HandleUserRemoved;
        _emptySaveData = new SaveData();
    }

    /// <summary>
    /// Only users added after this call receive the model, since each clone copies the template's
    /// entries at the time it is made.
    /// </summary>
    public void RegisterSaveObject(string id, AbstractSaveModel saveObject) {
        _emptySaveData.RegisterSaveModel(id, saveObject);
    }

    /// <summary>
    /// Throws for an unknown user, unlike SaveUser and LoadUser, which do nothing in that case.
    /// </summary>
    public SaveData GetSaveData(IUser user) {
        if(_userSaveData.ContainsKey(user)) {
            return _userSaveData[user];
        } else {
            throw new System.Exception("User " + user.id + " has no save data stored");
        }
    }

    public void SaveUser(IUser user) {
        if(_userSaveData.ContainsKey(user)) {
            user.Save(_userSaveData[user].Serialize());
        }
    }

    public void LoadUser(IUser user) {
        if(_userSaveData.ContainsKey(user)) {
            _userSaveData[user].Deserialize(user.Load());
        }
    }

    /// <summary>
    /// Returns null when there is no current user or that user has no save data.
    /// </summary>
    public T GetSaveModel<T>(string id) where T : AbstractSaveModel {
        if(MonoBehaviourSingleton<UserManager>.instance.currentUser != null && 
            _userSaveData.ContainsKey(MonoBehaviourSingleton<UserManager>.instance.currentUser)) {
            return _userSaveData[MonoBehaviourSingleton<UserManager>.instance.currentUser].GetSaveModelByID<T>(id);
        }
        return null;
    }

    private void _AddUserSaveData(IUser user, SaveData saveData) {
        // A user added twice keeps its first SaveData.
        if(!_userSaveData.ContainsKey(user)) {
            _userSaveData.Add(user, saveData);
        }
    }

    private void _RemoveUserSaveData(IUser user) {
        _userSaveData.Remove(user);
    }

    private void _HandleUserAdded(IUser user) {
        SaveData saveData = _emptySaveData.Clone();
        _AddUserSaveData(user, saveData);
    }

    private void _HandleUserRemoved(IUser user) {
        _RemoveUserSaveData(user);
    }
}
