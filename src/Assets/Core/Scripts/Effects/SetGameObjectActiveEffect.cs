/*
 * Queued effect that sets a given GameObject active or inactive and completes in the same step.
 */
using UnityEngine;

public class SetGameObjectActiveEffect : AbstractEffect
{
    private GameObject _gameObject;
    private bool _active;

    public SetGameObjectActiveEffect(GameObject gameObject, bool active) : base(false, null)
    {
        _gameObject = gameObject;
        _active = active;
    }

    protected override void _Start()
    {
        _gameObject.SetActive(_active);
        _CompleteAndFinish();
    }
}
