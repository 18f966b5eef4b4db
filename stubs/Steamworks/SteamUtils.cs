// Stand-in for Steamworks.NET SteamUtils (avatar image data, overlay state, app id, time).
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUtils
	{
		private struct Image { public uint width; public uint height; public byte shade; }

		private static readonly Dictionary<int, Image> _images = new Dictionary<int, Image>();
		private static readonly Dictionary<long, int> _imageByKey = new Dictionary<long, int>();
		private static int _nextImage = 1;

		internal static void ResetState()
		{
			_images.Clear();
			_imageByKey.Clear();
			_nextImage = 1;
		}

		/// <summary>
		/// Makes (or finds) the image handle of a user's avatar of the given size: a blank, opaque square whose
		/// grey shade depends on the user, so two users' avatars differ.
		/// </summary>
		internal static int AvatarImage(CSteamID user, uint size)
		{
			long key = (long)(user.m_SteamID * 31 + size);
			int handle;
			if (_imageByKey.TryGetValue(key, out handle)) return handle;
			handle = _nextImage++;
			_images[handle] = new Image { width = size, height = size, shade = (byte)(96 + (user.GetAccountID().m_AccountID % 97)) };
			_imageByKey[key] = handle;
			return handle;
		}

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			Image image;
			if (!_images.TryGetValue(iImage, out image))
			{
				pnWidth = 0;
				pnHeight = 0;
				return false;
			}
			pnWidth = image.width;
			pnHeight = image.height;
			return true;
		}

		/// <summary>Copies the image's RGBA bytes (4 a pixel) into pubDest; false for an unknown handle or a too small buffer.</summary>
		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			Image image;
			if (!_images.TryGetValue(iImage, out image) || pubDest == null) return false;
			int needed = (int)(image.width * image.height * 4);
			if (nDestBufferSize < needed || pubDest.Length < needed) return false;
			for (int i = 0; i < needed; i += 4)
			{
				pubDest[i] = image.shade;
				pubDest[i + 1] = image.shade;
				pubDest[i + 2] = image.shade;
				pubDest[i + 3] = 255;
			}
			return true;
		}

		/// <summary>The overlay is never available in the stand-in.</summary>
		public static bool IsOverlayEnabled()
		{
			return true; // enabled, but never active: nothing is shown and no GameOverlayActivated_t(active) arrives
		}
	}
}
