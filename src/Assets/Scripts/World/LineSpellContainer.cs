/*
 * Builds a horizontal row of one-unit spell pieces with a matching box trigger. It reports when
 * that trigger overlaps a tower-tagged collider or when any collider leaves it. Collecting sends
 * every piece from the hit point toward one or two target points and spawns spell icons that pop
 * in and then fly to the wizard's HUD spell view. Piece events raise collectedAnimationComplete
 * when the first piece starts moving and collectedAnimationFinished once all pieces have arrived.
 * The wizard must be injected before an icon finishes popping in.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;

public class LineSpellContainer : WorldObject, IForegroundLayerInjectable, IWizardInjectable
{
    public event Action<LineSpellContainer, Vector3> collideWithTower;
    public event Action<LineSpellContainer> triggerExit;
    public event Action<LineSpellContainer, Vector3> collectedAnimationFinished;
    public event Action<LineSpellContainer, Vector3> collectedAnimationComplete;
    public event Action<Vector3, string, string> playCollectedAnimation;
    public event Action<bool> activeChange;

    /// <summary>
    /// Set by PlayCollectedAnimation; nothing in this class clears it.
    /// </summary>
    public bool collected { get; private set; }

    public int width
    {
        get { return _width; }
        set { _SetWidth(value); }
    }

    public bool active
    {
        get { return _active; }
        set { _SetActive(value); }
    }

	/// <summary>
	/// Nine entries; in this class only the count is used, to space the pieces' offsets by one
	/// ninth.
	/// </summary>
	public static Color[] _COLORS = new Color[]{
		new Color(255, 41, 117, 192) / 255,
		new Color(194, 48, 255, 192) / 255,
		new Color(40, 151, 255, 192) / 255,
		new Color(58, 255, 255, 192) / 255,
		new Color(27, 255, 140, 192) / 255,
		new Color(168, 255, 65, 192) / 255,
		new Color(255, 243, 58, 192) / 255,
		new Color(255, 137, 58, 192) / 255,
		new Color(255, 58, 58, 192) / 255,
	};

	/// <summary>
	/// Null until the first build and again after cleanup.
	/// </summary>
	private List<SpellContainerPiece> _pieces;
    private int _finishedCount;
    private int _startedCount;
    private int _width;
    private float _ICON_SCALE = 1.5f;

    protected bool _active = true;
    protected int _foregroundLayer;

    private float _x;
    private float _y;
    private AbstractWizard _wizard;
    private CollisionHandler _collisionHandler;
    private BoxCollider2D _collider;

    public LineSpellContainer(GameObject startParent = null, int widthIn = -1) : base(startParent)
    {
		// Goes through the setter so the pieces are built right away if the object is already
		// initialized; otherwise _Init builds them.
		width = widthIn;
    }

    protected override void _Init()
    {
        base._Init();

        _InitPieces();
    }

    private void _InitPieces()
    {
        // Needs an initialized object and a positive width, so the default -1 builds nothing.
        if (initialized && width > 0)
        {
            // Drops any earlier pieces so that a width change rebuilds the row.
            _CleanupPieces();

            _pieces = new List<SpellContainerPiece>();
            float offset = 0;

            _collider = _gameObject.GetComponentInChildren<BoxCollider2D>();
            _collisionHandler = _gameObject.AddComponent<CollisionHandler>();
            // Tower contact is reported on triggerStay, not only on first contact.
            _collisionHandler.triggerStay += _HandleTriggerEnter;
            _collisionHandler.triggerExit += _HandleTriggerExit;

            // Width 4, for example, gives an offset of 2 and a size of 4, spanning local x 0 to 4
            // to match pieces centred at 0.5, 1.5, 2.5 and 3.5.
            _collider.offset = new Vector2(width / 2f, 0);
            _collider.size = new Vector2(width, 1);

            for (int j = 0; j < width; j++)
            {
                GameObject go = _CreateSpellLinePiece();

                _pieces.Add(new SpellContainerPiece(go, offset));

                _pieces[j].x = j + 0.5f;
                _pieces[j].moveStart += _HandlePieceMoveStart;
                _pieces[j].moveDone += _HandlePieceMoveDone;
                // Piece j gets an offset of j/9, staggering the pieces across the nine colours.
                offset += 1f / _COLORS.Length;
            }
        }
    }

    public override void Cleanup()
    {
        _CleanupPieces();

        if (_collisionHandler != null)
        {
            // Handlers are detached before the component is destroyed, so no callback reaches a
            // cleaned-up container.
            _collisionHandler.triggerStay -= _HandleTriggerEnter;
            _collisionHandler.triggerExit -= _HandleTriggerExit;
            GameObject.Destroy(_collisionHandler);
            _collisionHandler = null;
        }

        base.Cleanup();
    }

    private void _CleanupPieces()
    {
        if (_pieces != null)
        {
            for (int j = 0; j < _pieces.Count; j++)
            {
                _pieces[j].moveStart -= _HandlePieceMoveStart;
                _pieces[j].moveDone -= _HandlePieceMoveDone;
                _pieces[j].Cleanup();
            }
            _pieces = null;
        }
    }

	public override void Update()
    {
        base.Update();

        UpdatePieces();
	}

	public void UpdatePieces()
    {
        if (_pieces != null)
        {
            for (int j = 0; j < _pieces.Count; j++)
            {
                _pieces[j].Update();
            }
        }
	}

	public virtual void PlayCollectedAnimation(Vector3 collisionPoint, string spellName, string spellDarkName = null)
    {
        // Listeners hear the request before the icons and pieces are set up.
        _OnPlayCollectedAnimation(collisionPoint, spellName, spellDarkName);

        AbstractSpell spell = SpellManager.instance.GetSpell(spellName);
        AbstractSpell spellDark = null;

        if (spellDarkName != null)
        {
            spellDark = SpellManager.instance.GetSpell(spellDarkName);
        }
        // Targets sit 5 units above the hit. With a dark spell, the light target shifts 2 units
        // left and the dark target sits 2 units right.
        Vector3 targetPos = collisionPoint + new Vector3(0f, 5f);

        if (spellDark != null)
        {
            targetPos = collisionPoint + new Vector3(-2f, 5f);
        }

        Vector3 darkTargetPos = collisionPoint + new Vector3(2f, 5f);

        _ShowSpellIcon(spell, targetPos);

        if (spellDark != null)
        {
            _ShowSpellIcon(spellDark, darkTargetPos);
        }

        collected = true;

        // Requires the pieces to exist. When there is a dark spell, even indices go to the dark
        // target, so width 5 sends pieces 0, 2 and 4 right and pieces 1 and 3 left.
        for (int i = 0; i < _pieces.Count; i++)
        {
            Vector3 tPos = targetPos;

            if (i % 2 == 0 && spellDark != null)
            {
                tPos = darkTargetPos;
            }
            
            _pieces[i].StartAnimation(collisionPoint, tPos);
        }
	}

    /// <summary>
    /// Top of the trigger box in world space, or the object's own y before the collider exists.
    /// </summary>
    public float GetTop()
    {
        if (_collider != null)
        {
            return _collider.bounds.max.y;
        }
        else
        {
            return globalPosition.y;
        }
    }

    public void SetWizard(AbstractWizard wizard)
    {
        _wizard = wizard;
    }

    public void SetForegroundLayer(int foregroundLayer)
    {
        _foregroundLayer = foregroundLayer;
    }

    private GameObject _CreateSpellLinePiece()
    {
        GameObject gameObject = ResourceManager.instance.InstantiateByName("LINE_SPELL_CONTAINER_PIECE", Vector3.zero, _gameObject);
        WBTools.SetLayerRecursively(gameObject, _gameObject.layer);
        return gameObject;
	}

	private void _ShowSpellIcon(AbstractSpell spell, Vector3 targetPos)
    {
        GameObject startParent = null;
        // Icons go under the container's parent rather than the container, so scaling or
        // deactivating the container does not affect them.
        if (_gameObject.transform.parent != null)
        {
            startParent = _gameObject.transform.parent.gameObject;
        }

        GameObject spellIcon = ResourceManager.instance.InstantiateByName("SPELL_ICON_BG", Vector3.zero, startParent);
        
        spellIcon.name = "SpellIcon";

        // The slot background is chosen by the spell's light flag.
        if (spell.light)
        {
            GameObject bg = ResourceManager.instance.InstantiateByName(ResourceName.WIZARD_ + "WHITE_SPELL_SLOT_BG", Vector3.zero, spellIcon);
        }
        else
        {
            GameObject bg = ResourceManager.instance.InstantiateByName(ResourceName.WIZARD_ + "BLACK_SPELL_SLOT_BG", Vector3.zero, spellIcon);
        }

        GameObject icon = ResourceManager.instance.InstantiateByName(ResourceName.WIZARD_ + spell.iconResource, Vector3.zero, spellIcon);
        SpriteRenderer sr = icon.GetComponent<SpriteRenderer>();
        sr.sortingOrder = 2;

        spellIcon.transform.position = targetPos;
        spellIcon.transform.localScale = Vector3.zero;
        // Pops from zero to scale 1.5 over 0.3 s after a 0.4 s delay, then hands off to the
        // fly-out.
        spellIcon.transform.DOScale(_ICON_SCALE, 0.3f).SetEase(Ease.OutBack).SetDelay(0.4f).OnComplete(()=>{ _HandleIconMoveInComplete(spellIcon); });

        // Runs after every child is created, so the whole icon moves to the foreground layer.
        WBTools.SetLayerRecursively(spellIcon, _foregroundLayer);
    }

    private void _OnCollectedAnimComplete(Vector3 collisionPoint)
    {
        if (collectedAnimationComplete != null)
        {
            collectedAnimationComplete(this, collisionPoint);
        }
    }

    private void _OnCollectedAnimFinished(Vector3 collisionPoint)
    {
        if (collectedAnimationFinished != null)
        {
            collectedAnimationFinished(this, collisionPoint);
        }
    }

    private void _OnCollideWithTower(LineSpellContainer spellContainer, Vector3 position)
    {
        if (collideWithTower != null)
        {
            collideWithTower(this, position);
        }
    }

    private void _OnPlayCollectedAnimation(Vector3 collisionPoint, string spellName, string spellDarkName)
    {
        if (playCollectedAnimation != null)
        {
            playCollectedAnimation(collisionPoint, spellName, spellDarkName);
        }
    }

    private void _OnActiveChange(bool value)
    {
        if (activeChange != null)
        {
            activeChange(value);
        }
    }
    
    private void _HandleIconMoveInComplete(GameObject spellIcon)
    {
        // All three tweens share the 0.3 s delay and 0.3 s duration; only the move's completion
        // destroys the icon.
        spellIcon.transform.DORotate(new Vector3(0, 0, 360), 0.3f, RotateMode.LocalAxisAdd).SetDelay(0.3f).SetEase(Ease.InBack);
        spellIcon.transform.DOScale( 0f, 0.3f).SetDelay(0.3f).SetEase(Ease.InBack);
        // Needs _wizard from SetWizard; the target position is read once, when the fly-out starts.
        spellIcon.transform.DOMove(_wizard.wizardHUD.spellView.iconContainer.transform.position, 0.3f).SetDelay(0.3f).SetEase(Ease.InBack).OnComplete(()=>{ _HandleIconMoveOutComplete(spellIcon); });
    }

    private void _HandleIconMoveOutComplete(GameObject spellIcon)
    {
        GameObject.Destroy(spellIcon);
    }

    private void _HandlePieceMoveStart(SpellContainerPiece spellContainerPiece)
    {
        // Each piece unsubscribes on its first report, so it adds to the count only once.
        spellContainerPiece.moveStart -= _HandlePieceMoveStart;
        _startedCount++;

        // Only the first piece to start raises collectedAnimationComplete, and it passes a zero
        // vector rather than the hit point.
        if (_startedCount == 1)
        {
            _OnCollectedAnimComplete(Vector3.zero);
        }
    }

    private void _HandlePieceMoveDone(SpellContainerPiece spellContainerPiece)
    {
        spellContainerPiece.moveDone -= _HandlePieceMoveDone;
        _finishedCount++;

        // Fires when the arrival count reaches the number of pieces, also passing a zero vector.
        if (_finishedCount >= _pieces.Count)
        {
            _OnCollectedAnimFinished(Vector3.zero);
        }
    }

    private void _HandleTriggerEnter(Collider2D obj)
    {
        // Only tower-tagged colliders count. The reported point uses the tower's x and z with the
        // top of its bounds as y.
        if (obj.tag == "tower")
        {
            Vector3 position = obj.transform.position;
            position.y = obj.bounds.max.y;
            _OnCollideWithTower(this, position);
        }
    }

    private void _HandleTriggerExit(Collider2D obj)
    {
        // Raised for any collider that leaves, with no tag check.
        if (triggerExit != null)
        {
            triggerExit(this);
        }
    }

    private void _SetWidth(int value)
    {
        _width = value;
        _InitPieces();
    }

    protected void _SetActive(bool value, bool forced = false)
    {
        // Unchanged values are skipped unless forced, which lets a subclass push the initial state
        // onto the GameObject.
        if (_active != value || forced)
        {
            _active = value;
            _gameObject.SetActive(_active);
            _OnActiveChange(_active);
        }
	}
}
