/*
 * Flying orb that shows the icon of a named spell inside its "IconContainer" child. Setting
 * spellName rebuilds the icons, but only once _Init has run; _Init finds the container and
 * rebuilds from any name assigned earlier. A light spell gets a white slot background. Any other
 * spell tints every sprite in the orb dark, keeping each sprite's own alpha, and gets a black
 * background.
 */
using UnityEngine;

public class SpellOrb : AbstractFlyingObject 
{
	private const float		_ICON_SCALE = 0.9f;
	
	private string			_spellName;
	private GameObject		_iconContainer;

	/// <summary>
	/// The dark tint is given as 0–255 RGB components divided down to the 0–1 range Color uses.
	/// </summary>
	private Color _DARK_SPELL_COLOR = new Color(66/255f, 14/255f, 65/255f);

	public SpellOrb(GameObject startParent = null) : base(startParent)
	{

	}

	public string spellName
	{
		get
		{
			return _spellName;
		}
		set
		{
			_SetSpellName(value);
		}
	}

	protected override void _Init ()
	{
		base._Init();

		_iconContainer = WBTools.FindChildByName(_gameObject, "IconContainer");

		_UpdateSpellIcon();
		ShowEffect("BRICK_SPAWN_POOF", false);
	}

	public override void Cleanup()
	{
		ShowEffect("BRICK_SPAWN_POOF", false);
		base.Cleanup();
	}

	private void _UpdateSpellIcon()
	{
		// Before init, _iconContainer has not been looked up; the stored name is applied when
		// _Init calls this method again.
		if (!initialized)
		{
			return;
		}

		// Old icons are destroyed first so that repeated name changes do not stack icons.
		// Object.Destroy takes effect at the end of the frame.
		_ClearIconObjects();

		if (!string.IsNullOrEmpty(_spellName))
		{
			AbstractSpell spell = Singleton<SpellManager>.instance.GetSpell(_spellName);
			GameObject iconBg;
			if (spell.light)
			{
				iconBg = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.WIZARD_ + "WHITE_SPELL_SLOT_BG", Vector3.zero, _iconContainer);
			}
			else
			{
				SpriteRenderer[] containerSprites = _gameObject.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer containerSprite in containerSprites)
				{
					Color c = _DARK_SPELL_COLOR;
					c.a = containerSprite.color.a;
					containerSprite.color = c;
				}

				iconBg = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.WIZARD_ + "BLACK_SPELL_SLOT_BG", Vector3.zero, _iconContainer);
			}
			// The background uses sorting order 2 and the icon uses 3 on the "Magic" layer, so the
			// icon draws above its background.
			iconBg.transform.localScale = new Vector3(_ICON_SCALE, _ICON_SCALE, 1f);
			iconBg.GetComponent<Renderer>().sortingLayerName = "Magic";
			iconBg.GetComponent<Renderer>().sortingOrder = 2;
			
			GameObject icon = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.WIZARD_ + spell.iconResource, Vector3.zero, _iconContainer);
			icon.transform.localScale = new Vector3(_ICON_SCALE, _ICON_SCALE, 1f);
			icon.GetComponent<Renderer>().sortingLayerName = "Magic";
			icon.GetComponent<Renderer>().sortingOrder = 3;

			// Both new objects take the container's layer so they render with the rest of the orb.
			WBTools.SetLayerRecursively(iconBg, _iconContainer.layer, WBTools.LayerType.ANY);
			WBTools.SetLayerRecursively(icon, _iconContainer.layer, WBTools.LayerType.ANY);
		}
	}

	private void _ClearIconObjects()
	{
		GameObject[] childObjects = WBTools.GetChildGameObjects(_iconContainer);

		for (int i = 0; i < childObjects.Length; ++i)
		{
			Object.Destroy(childObjects[i]);
		}
	}

	private void _SetSpellName(string value)
	{
		_spellName = value;
		_UpdateSpellIcon();
	}
}
