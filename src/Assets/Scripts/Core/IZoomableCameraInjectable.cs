public interface IZoomableCameraInjectable : IInjectable
{
    void SetZoomableCamera(ZoomableCamera zoomableCamera);
}
