using UnityEngine;

public interface ICameraInjectable : IInjectable
{
    void SetCamera(Camera camera);
}
