using UnityEngine;

public interface IGameWorldInjectable : IInjectable
{
    void SetGameWorld(GameObject gameWorld);
}
