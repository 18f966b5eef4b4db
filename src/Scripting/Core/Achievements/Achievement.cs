using System;
using UnityEngine;

public class Achievement {
	public string name { get; private set; }
	AbstractCondition _condition;
	public Action<Achievement> unlock;

	public Achievement(string nameIn, AbstractCondition condition) {
		name = nameIn;
		_condition = condition;
		_condition.success += _HandleAchievementReached;
	}

	public void Cleanup() {
		_condition.success -= _HandleAchievementReached;
	}

	void _OnAchievementUnlocked() {
		if (unlock != null) {
			unlock(this);
		}
	}

	void _HandleAchievementReached(AbstractCondition condition) {
		Debug.Log("ACHIEVEMENT " + name + " REACHED");
		_OnAchievementUnlocked();
		_condition.success -= _HandleAchievementReached;
	}
}
