/*
 * Builds a Unity sprite from a Steam user's medium avatar. It returns null if Steam is not
 * initialized or the image size or pixels cannot be read.
 */
using Steamworks;
using UnityEngine;

public class LoadSteamAvatarUtil {

	public static Sprite LoadAvatar(CSteamID steamId) {
		if (SteamManager.Initialized) {
			int avatar = SteamFriends.GetMediumFriendAvatar(steamId);
		
			uint width, height;
			if (SteamUtils.GetImageSize(avatar, out width, out height) && width > 0 && height > 0) {
				// Four bytes per pixel, matching the RGBA32 texture created below.
				byte[] values = new byte[width * height * 4];
				if (SteamUtils.GetImageRGBA(avatar, values, values.Length)) {
					Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, mipmap: false, linear: true);
					texture.LoadRawTextureData(values);
					texture.Apply();
					return Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(32.0f, 32.0f));
				}
			}
		}
		return null;
	}
}
