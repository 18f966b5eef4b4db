using UnityEngine;

public interface IBrickContainerInjectable : IInjectable
{
    void SetBrickContainer(GameObject brickContainer);
}
