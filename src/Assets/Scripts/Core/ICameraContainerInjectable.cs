using UnityEngine;

public interface ICameraContainerInjectable : IInjectable
{
    void SetCameraContainer(GameObject cameraContainer);
}
