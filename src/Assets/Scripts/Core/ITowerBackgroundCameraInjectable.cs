public interface ITowerBackgroundCameraInjectable : IInjectable
{
    void SetTowerBackgroundCamera(MirrorCamera camera);
}
