using System.Collections.Generic;

/// <summary>
/// Keeps the quality profiles by name (LOW, MEDIUM, HIGH) and applies the chosen one: its quality level becomes
/// the current one. A profile chosen before it is registered is applied as soon as it is registered.
/// </summary>
public class QualitySettingsManager : Singleton<QualitySettingsManager> {
	private Dictionary<string, QualityProfile> _profiles;
	private List<string> _profileNames;

	/// <summary>The name of the chosen profile.</summary>
	public string currentProfileName { get; private set; }

	/// <summary>The quality level in use (of the chosen profile, once it is registered); -1 before any is applied.</summary>
	public int qualityLevel { get; private set; }

	/// <summary>The names of the registered profiles, in the order they were registered (lowest quality first).</summary>
	public List<string> profileNames {
		get {
			return new List<string> ( _profileNames );
		}
	}

	public QualitySettingsManager () {
		_profiles = new Dictionary<string, QualityProfile> ();
		_profileNames = new List<string> ();
		qualityLevel = -1;
	}

	public void RegisterQualityProfile ( string name, QualityProfile profile ) {
		if ( !_profiles.ContainsKey ( name ) ) {
			_profileNames.Add ( name );
		}
		_profiles[ name ] = profile;

		if ( name == currentProfileName ) {
			_Apply ( profile );
		}
	}

	public void SetQualityProfile ( string name ) {
		currentProfileName = name;

		QualityProfile profile;
		if ( name != null && _profiles.TryGetValue ( name, out profile ) ) {
			_Apply ( profile );
		}
	}

	private void _Apply ( QualityProfile profile ) {
		qualityLevel = profile.qualityLevel;
	}
}
