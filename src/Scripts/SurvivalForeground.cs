/// <summary>
/// Holds one SharedAgonyLayer created in _AddLayers and passes each WaveActivated wave number to
/// it, so WaveActivated needs _AddLayers to have run.
/// </summary>
public class SurvivalForeground : AbstractBackground {

    private SharedAgonyLayer _sharedAgonyLayer;

    public SurvivalForeground(ZoomableCamera zoomableCamera) : 
        base(zoomableCamera, "Background", "WaveNumberCamera", "WaveNumberContainer") {
    }

    public void WaveActivated(int waveNumber) {
        _sharedAgonyLayer.WaveActivated(waveNumber);
    }

    protected override void _AddLayers() {
        _sharedAgonyLayer =  _AddLayer(new SharedAgonyLayer("BackgroundMistMid", 1f * 1f)) as SharedAgonyLayer;
    }
}
