/*
 * Zaps a brick away. Apply plays a zap sound, removes any ivy modifier, swaps in a laser material
 * with a coloured edge and makes the brick solid. Update then raises the material cutoff from 0 to
 * 1 over _zapTime seconds and removes the brick when it gets there. Removal goes through the tower
 * when one was injected and otherwise straight to the brick. Clone packs the colour back into the
 * integer form the constructor takes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserBrickModifier : AbstractBrickModifier, IInjectable, ITowerInjectable, INetworkBrickModifier
{
    //-------------------------------------------------------------------------
    // Cutoff
    private List<Material> _materials;
    private float _cutoff;
    private bool _enabled;
    private Tower _tower;
    private float _time;
    /// <summary>
    /// The number of seconds for the cutoff to go from 0 to 1, which is 1 with the parameterless
    /// constructor.
    /// </summary>
    private float _zapTime;
    private Color _color;
    //-------------------------------------------------------------------------
    public LaserBrickModifier() : base(null)
    {
        _zapTime = 1f;
        _time = 0f;
        _color = ColorUtil.FromHex32(0xFFF6B0FFu);
    }
    //-------------------------------------------------------------------------
    public LaserBrickModifier(float zapTime, uint color32) : base(null)
    {
        _zapTime = zapTime;
        _time = 0f;
        _color = ColorUtil.FromHex32(color32);
    }
    //-------------------------------------------------------------------------
    public override void Cleanup()
    {
        // Stops Update from touching the materials or removing the brick after cleanup.
        _enabled = false;
        base.Cleanup();
    }
    //-------------------------------------------------------------------------
    public override void Apply()
    {
        // Zap sound
        new RandomAudioEffect(new string[] { "SFX_BRICK_ZAPPED_1",
                                              "SFX_BRICK_ZAPPED_2"}, 1f, 0f, 0.95f, 1.05f, false, false, true, false).Start();

        if (_brick.HasModifier<IvyBrickModifier>())
        {
            // Cut the Brick loose from any ivy
            _brick.RemoveModifiers<IvyBrickModifier>();
        }

        Material material = (Material)Singleton<ResourceManager>.instance.GetRawByName("BRICK_LASER_MATERIAL");
        // The returned list holds every material whose edge colour and cutoff this modifier drives
        // from here on.
        _materials = _brick.SetMaterial(material, true);

        foreach (Material materialEntry in _materials)
        {
            materialEntry.SetColor("_EdgeColor", _color);
        }
        _cutoff = 0f;
        _enabled = true;

        // Make the Brick solid
        _brick.solid = true;
    }
    //-------------------------------------------------------------------------
    public override void Update()
    {
        if (_enabled)
        {
            _time += Time.deltaTime;
            // Example: with _zapTime 2 and 0.5 seconds elapsed, the cutoff is 0.25.
            _cutoff = _time / _zapTime;

            if (_cutoff >= 1f)
            {
                if (_tower != null)
                {
                    // Disabling first means the tower is asked only once, while it waits for its
                    // next update to do the removal.
                    _enabled = false;
                    _tower.RemoveTowerPartInNextUpdate(_brick, false);
                }
                else
                {
                    _brick.Remove(false);
                }
            }
            else
            {
                _cutoff = Mathf.Min(1f, _cutoff);
                foreach (Material material in _materials)
                {
                    material.SetFloat("_Cutoff", _cutoff);
                }
            }
        }
    }
    //-------------------------------------------------------------------------
    public void SetTower(Tower tower)
    {
        _tower = tower;
    }
    //-------------------------------------------------------------------------
    public override AbstractBrickModifier Clone()
    {
        // Pack the color as ARGB
        Color32 color = _color;
        // Puts alpha in the top byte, then red, green and blue. For example, a Color32 with r 1, g
        // 2, b 3 and a 4 packs to 0x04010203, the value handed to the constructor and on to
        // ColorUtil.FromHex32.
        uint color32 = (uint)color.a << 24 | (uint)color.r << 16 | (uint)color.g << 8 | color.b;
        return new LaserBrickModifier(_zapTime, color32);
    }
}
