using System;
using System.Collections.Generic;
using UnityEngine;


public class AchievementManager: Singleton<AchievementManager>, IAchievementManager, ICleanup {

	IAchievementManager _implementation;
	public void SetImplementation(IAchievementManager implementation) {
		_implementation = implementation;
	}

	Dictionary<IUser, List<Achievement>> _achievementsByUser = new Dictionary<IUser, List<Achievement>>();

	CommandQueue _commandQueue;

	public void Init() {
		if (_implementation != null) {
			_implementation.Init();
		}

		_commandQueue = new CommandQueue(true, null, null, false);
		_commandQueue.Start();

		MonoBehaviourSingleton<UserManager>.instance.userRemoved += _HandleUserRemoved;
	}

	public override void Cleanup() {
		if (_implementation != null) {
			_implementation.Cleanup();
		}

		if (MonoBehaviourSingleton<UserManager>.exists) {
			MonoBehaviourSingleton<UserManager>.instance.userRemoved -= _HandleUserRemoved;
		}

		base.Cleanup();
	}

	public void Unlock(IUser user, string achievementName) {
		if (_implementation != null) {
			_implementation.Unlock(user, achievementName);
		}
	}

	public void AddAchievement(IUser user, Achievement achievement) {
		if (!_achievementsByUser.ContainsKey(user)) {
			_achievementsByUser.Add(user, new List<Achievement>());
		}

		_achievementsByUser[user].Add(achievement);

		achievement.unlock += _HandleAchievementUnlocked;
	}
		
	void _HandleAchievementUnlocked(Achievement achievement) {
		IUser achievementUser = null;

		foreach (var kvp in _achievementsByUser) {
			foreach (var achieve in kvp.Value) {
				if (achievement == achieve) {
					achievementUser = kvp.Key;
					break;
				}
			}
		}

		if (achievementUser == null) {
			Debug.Log("ERROR: Achievement " + achievement.name + " not tied to a user");
		}
		else {
			Unlock(achievementUser, achievement.name);
		}
	}

	public void AddCommand(AbstractCommand command, bool necessary = false) {
		if (_commandQueue == null) {
			throw new Exception("AchievementManager not initialized.");
		}

		_commandQueue.AddCommand(command, necessary);
	}

	void _HandleUserRemoved(IUser user) {
		if (_achievementsByUser.ContainsKey(user)) {
			foreach (var achievement in _achievementsByUser[user]) {
				achievement.Cleanup();
			}

			_achievementsByUser.Remove(user);
		}
	}
}
