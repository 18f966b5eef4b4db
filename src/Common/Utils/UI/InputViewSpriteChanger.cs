/*
 * On Awake, picks the sprite whose index is the input view profile of the first locked controller
 * slot among slots 0 to 3. If no slot is locked it uses profile 0, and an out-of-range profile id
 * leaves the current sprite unchanged.
 */
using UnityEngine;

public class InputViewSpriteChanger : WBMonoBehaviour
{
    public Sprite[] sprites;

    public void Awake()
    {
        int profileId = 0;
        for (int i = 0; i < 4; i++)
        {
            if (MonoBehaviourSingleton<ControllerManager>.instance.IsSlotLocked(i))
            {
                InControl.InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.inputDevices[i];
                profileId = Singleton<InputViewManager>.instance.GetInputViewProfileId(device.Name);
                break;
            }
        }

        if (profileId < sprites.Length)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[profileId];
        }
    }
}
