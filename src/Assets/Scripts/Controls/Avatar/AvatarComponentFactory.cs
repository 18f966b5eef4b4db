/*
 * Factory that always returns a SteamAvatarComponent for the given skin.
 */
using UnityEngine;
	
public class AvatarComponentFactory {
	public AvatarComponentFactory() {
	
	}
	
	public static AvatarComponent CreateAvatar(GameObject skin) {
		return new SteamAvatarComponent(skin);
	}
}
