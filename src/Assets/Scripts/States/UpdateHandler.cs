using System;
using UnityEngine;

/// <summary>
/// Put on a helper object to get Unity's frame calls as events, for classes that are not MonoBehaviours.
/// </summary>
public class UpdateHandler : MonoBehaviour
{
    public event Action update;
    public event Action fixedUpdate;

    private void Update()
    {
        if (update != null)
        {
            update();
        }
    }

    private void FixedUpdate()
    {
        if (fixedUpdate != null)
        {
            fixedUpdate();
        }
    }
}
