/*
 * Avatar component that hides its skin on construction and otherwise does nothing.
 */
using UnityEngine;
	
public class HiddenAvatarComponent : AvatarComponent {
	public HiddenAvatarComponent(GameObject skin) : base(skin) {
		_skin.SetActive(false);
	}
}
