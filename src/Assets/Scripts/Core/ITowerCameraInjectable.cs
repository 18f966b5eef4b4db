public interface ITowerCameraInjectable : IInjectable
{
    void SetTowerCamera(AbstractTowerCamera towerCamera);
}
