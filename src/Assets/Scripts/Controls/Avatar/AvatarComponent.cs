/*
 * Base avatar view around a skin object; LoadAvatar and Cleanup do nothing here and are overridden
 * by subclasses such as SteamAvatarComponent.
 */
using UnityEngine;
	
public class AvatarComponent : ICleanup {
	protected GameObject _skin;
	
	public AvatarComponent(GameObject skin) {
		_skin = skin;
	}

    public virtual void Cleanup() {
    
    }

	public virtual void LoadAvatar(object data) {
	
	}
}
