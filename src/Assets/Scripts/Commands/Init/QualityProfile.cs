/// <summary>
/// A set of quality settings that can be applied at any time: the engine quality level it stands for.
/// </summary>
public class QualityProfile {
	public int qualityLevel { get; private set; }

	public QualityProfile ( int qualityLevelIn ) {
		qualityLevel = qualityLevelIn;
	}
}
