/*
 * Keeps the ordered list of parts in a tower plus an optional floor, tracks the brick count and
 * current height, and raises events when parts are added, removed or splash. Owners drive it
 * through Update and FixedUpdate. Update first applies removals queued by
 * RemoveTowerPartInNextUpdate, then updates the floor and each part, removes parts flagged by the
 * TowerPartRemoveChecker, and recomputes the height. Parts that are not yet initialized are added
 * only when their init event fires. Query methods search the list by radius, by physical overlap,
 * for the newest matching brick, or for the horizontal extent of the tower's top slice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tower : ICleanup, IFixedUpdatable, IUpdatable
{
	public struct TowerPartRemoveStruct
	{
		public TowerPart towerPart;
		public bool countAsBrickLost;

		public TowerPartRemoveStruct(TowerPart towerPartIn, bool countAsBrickLostIn)
		{
			towerPart = towerPartIn;
			countAsBrickLost = countAsBrickLostIn;
		}
	}

	/// <summary>
	/// Padding added to each box's width and height so that neighbours that only just touch still
	/// register as hits.
	/// </summary>
	private const float	_TOUCH_OVERLAP_AMOUNT = 0.2f;

	private Floor							_floor;
	private int								_brickCount;
	/// <summary>
	/// Kept in insertion order; GetLastBrick walks it from the end, so newer parts are found first.
	/// </summary>
	private List<TowerPart>					_towerParts		= new List<TowerPart>();
	/// <summary>
	/// Filled by RemoveTowerPartInNextUpdate and drained at the start of the next Update.
	/// </summary>
	private List<TowerPartRemoveStruct>		_towerPartsToRemove = new List<TowerPartRemoveStruct>();
	private	TowerPartRemoveChecker			_towerPartRemoveChecker = new TowerPartRemoveChecker();

	// events
	public event Action<TowerPart, bool>	towerPartRemoved;
	public event Action<TowerPart>			towerPartAdded;
	public event Action<TowerPart>			towerPartSplash;

	//properties
	public float						height						{ get; private set; }
	public int							towerPartCount				{ get { return _towerParts.Count; } }
	public int							brickCount					{ get { return _brickCount; } }
	public TowerPartRemoveChecker		towerPartRemoveChecker		{ get { return _towerPartRemoveChecker; } set { _SetTowerPartRemoveChecker(value); } }
	public List<TowerPart>				towerParts					{ get { return _towerParts; } }
	public Floor						floor						{ get { return _floor; } set { _SetFloor(value); } }

	public Tower()
	{
		_UpdateHeight();
	}

	public void Cleanup()
	{
		if (_towerParts != null)
		{
			foreach (TowerPart part in _towerParts)
			{
				part.Cleanup();
			}
			// After Cleanup the list is null, and _RemoveTowerPart's null check turns any later
			// removal into a no-op.
			_towerParts	= null;
		}

		if (_floor != null)
		{
			_floor.Cleanup();
			_floor = null;
		}
	}

	public void Update()
	{
		List<TowerPart> removeParts = new List<TowerPart>();
		foreach(TowerPartRemoveStruct part in _towerPartsToRemove)
		{
			_RemoveTowerPart(part.towerPart, part.countAsBrickLost);	
		}
		_towerPartsToRemove.Clear();

		if (_floor != null)
		{
			_floor.Update();
		}
		// Iterates over a copy so that parts added or removed during a part's Update do not break
		// the loop.
		foreach (TowerPart part in _towerParts.ToArray())
		{
			part.Update();
			if (_towerPartRemoveChecker.CheckTowerPart(part))
			{
				removeParts.Add(part);
			}
		}

		foreach (TowerPart part in removeParts)
		{
			// Parts that left the screen are removed without counting as a lost brick; all others
			// count.
			_RemoveTowerPart(part, !part.outOfScreen);
		}

		_UpdateHeight();
	}

	public void FixedUpdate()
	{
		foreach (TowerPart part in _towerParts)
		{
			part.FixedUpdate();
		}
	}

	public void AddTowerPart(TowerPart towerPart)
	{
		if (towerPart.initialized)
		{
			_AddTowerPart(towerPart);
		}
		else
		{
			// The handler unsubscribes itself and adds the part once it reports init.
			towerPart.init	+= _HandleTowerPartInitialized;
		}
	}

	public void RemoveTowerPart(TowerPart TowerPart, bool countBrickLost = true)
	{
		_RemoveTowerPart(TowerPart, countBrickLost);
	}

	public List<TowerPart> GetTowerPartsInRadius(Vector2 position, float radius)
	{
		List<TowerPart> towerParts = new List<TowerPart>();
		foreach (TowerPart part in _towerParts)
		{
			float xDiff = position.x - part.x;
			float yDiff = position.y - part.y;
			float distSq = xDiff * xDiff + yDiff * yDiff;
			// Compares squared distances to avoid a square root; a part exactly on the radius is
			// excluded.
			if (distSq < radius * radius)
			{
				towerParts.Add(part);
			}
		}

		return towerParts;
	}

	public List<TowerPart> GetTowerPartsTouching(TowerPart towerPart)
	{
		List<TowerPart> touchingTowerParts = new List<TowerPart>();
		// Only box colliders are tested. Each box is sized as collider size times part scale plus
		// the overlap padding, rotated by the transform's z angle, and cast over zero distance,
		// which works as an overlap query. Hits are deduplicated, exclude the part itself, and
		// must share its layer.
		foreach (Collider2D collider in towerPart.colliders)
		{
			if (collider is BoxCollider2D)
			{
				// Fetch collider variables.
				BoxCollider2D boxCollider = (BoxCollider2D)collider;
				DebugUtil.DrawRect(new Vector2(boxCollider.bounds.center.x, boxCollider.bounds.center.y), new Vector3(boxCollider.size.x * towerPart.scale + _TOUCH_OVERLAP_AMOUNT, boxCollider.size.y * towerPart.scale + _TOUCH_OVERLAP_AMOUNT), boxCollider.transform.eulerAngles.z);

				RaycastHit2D[] hits = Physics2D.BoxCastAll(new Vector2(boxCollider.bounds.center.x, boxCollider.bounds.center.y), new Vector3(boxCollider.size.x * towerPart.scale + _TOUCH_OVERLAP_AMOUNT, boxCollider.size.y * towerPart.scale + _TOUCH_OVERLAP_AMOUNT), boxCollider.transform.eulerAngles.z, Vector2.zero, 0f);

				foreach (RaycastHit2D hit in hits)
				{
					TowerPart hitTowerPart = TowerPartColliderManager.GetTowerPart(hit.collider);

					if (hitTowerPart != null && hitTowerPart != towerPart && !touchingTowerParts.Contains(hitTowerPart) && towerPart.layer == hitTowerPart.layer)
					{
						touchingTowerParts.Add(hitTowerPart);
					}
				}
			}
		}

		return touchingTowerParts;
	}

	public Brick GetLastBrick(Type[] excludingBrickModifiers = null)
	{
		if (_towerParts.Count > 0)
		{
			for (int i = _towerParts.Count - 1; i >= 0; --i)
			{
				TowerPart towerPart = towerParts[i];
				if (towerPart is Brick)
				{
					Brick brick = towerPart as Brick;
					if (excludingBrickModifiers != null && excludingBrickModifiers.Length > 0)
					{

						// Calls the generic HasModifier<T> through reflection once per excluded
						// type. A brick with any excluded modifier is skipped in favour of the
						// next older one; with no exclusion list, the newest brick is returned.
						System.Reflection.MethodInfo method = typeof(Brick).GetMethod("HasModifier");

						bool skip = false;
						foreach (Type t in excludingBrickModifiers) {
							if ((bool)method.MakeGenericMethod(new Type[] { t }).Invoke(brick, null) == true) {
								skip = true;
							}
						}
						if (skip == false) {
							return brick;
						} else
						{
							continue;
						}
					}
					else
					{
						return brick;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the newest brick that passes the filter, or null if none does.
	/// </summary>
	public Brick GetLastBrick(Func<Brick, bool> brickFilter)
	{
		if (_towerParts.Count > 0)
		{
			for (int i = _towerParts.Count - 1; i >= 0; --i)
			{
				TowerPart towerPart = towerParts[i];
				if (towerPart is Brick)
				{
					Brick brick = towerPart as Brick;
					if (brickFilter(brick))
					{
						return brick;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// With the default heightFromTop the bottom clamps to 0, so the whole tower counts. For
	/// example, with height 10 and heightFromTop 3, the bottom is 7 and only parts whose top is
	/// above 7 widen the x range. If nothing qualifies, it returns false with a zero-width rect at
	/// x 0.
	/// </summary>
	public bool GetTowerRect(out Rect towerRect, float heightFromTop = float.MaxValue, bool includeFloor = true)
	{
		bool found = false;
		bool success;
		Vector2 minMaxX = new Vector2(float.MaxValue, float.MinValue);
		if (includeFloor && _floor != null && _floor.hasGameObject)
		{
			minMaxX = _CheckMinMaxX(minMaxX, _floor, heightFromTop, out success);
			found = found || success;
		}
		foreach (TowerPart part in _towerParts)
		{
			minMaxX = _CheckMinMaxX(minMaxX, part, heightFromTop, out success);
			found = found || success;
		}
		float bottom = Mathf.Max(0f, height - heightFromTop);
		towerRect = found ? new Rect(minMaxX.x, bottom, minMaxX.y - minMaxX.x, height - bottom) : new Rect(0f, bottom, 0f, height - bottom);
		return found;
	}

	public List<TowerPart> GetPartsAboveTresshold(float y)
	{
		List<TowerPart> towerParts = new List<TowerPart>();
		foreach (TowerPart part in _towerParts)
		{
			if(part.top>y)
				towerParts.Add(part);
		}
		return towerParts;
	}

	/// <summary>
	/// Marks every brick solid, along with its ivy modifier when it has one.
	/// </summary>
	public void StopPhysics()
	{
		foreach (TowerPart towerPart in _towerParts)
		{
			if (towerPart is Brick)
			{
				((Brick)towerPart).solid = true;
				if (((Brick)towerPart).HasModifier<IvyBrickModifier>())
				{
					((Brick)towerPart).GetModifier<IvyBrickModifier>().solid = true;
				}
			}
		}
	}

	private void _UpdateHeight()
	{
		// Height never drops below 0 and is the highest top among the floor and the parts that are
		// not ignored. The position-plus-extent check skips parts that cannot rise above the
		// current value before their top is read.
		float towerHeight = 0f;

		if (_floor != null && _floor.top > towerHeight)
		{
			towerHeight = _floor.top;
		}

		for (int i = _towerParts.Count - 1; i >= 0; --i)
		{
			TowerPart bodyPart = _towerParts[i];
			if (!bodyPart.ignoreInHeightCalculations)
			{
				float dimension = bodyPart.maxDistanceFromCenter;

				if (bodyPart.globalPosition.y + dimension > towerHeight)
				{
					towerHeight = Mathf.Max(towerHeight, bodyPart.top);
				}
			}
		}

		height = towerHeight;
	}

	private void _AddTowerPart(TowerPart towerPart)
	{
		// Existing bricks are notified before the new part joins the list, so the new part is not
		// notified about itself.
		foreach(TowerPart part in _towerParts)
		{
			if(part is Brick) ((part as Brick)).BrickAddedToTower();
		}
		towerPart.SetTag("tower");
		towerPart.towerPartSplash += _HandleTowerPartSplash;
		_towerParts.Add(towerPart);
		_UpdateHeight();

		_OnTowerPartAdded(towerPart);
		if (towerPart is Brick)
		{
			// The count rises after towerPartAdded fires, so listeners of that event still see the
			// previous brick count.
			_brickCount++;
		}
	}
	private void _RemoveTowerPart(TowerPart towerPart, bool countBrickLost = true)
	{
		// Unknown or already removed parts are ignored, so a part that is both queued and flagged
		// by the checker is removed only once.
		if (_towerParts == null || !_towerParts.Contains(towerPart))
		{
			return;
		}
		towerPart.towerPartSplash -= _HandleTowerPartSplash;
		_towerParts.Remove(towerPart);
		// Listeners are told before part.Remove runs and before the brick count drops.
		_OnTowerPartRemoved(towerPart, countBrickLost);
		towerPart.Remove(countBrickLost);
		if (towerPart is Brick)
		{
			_brickCount--;
		}
	}

	public void RemoveTowerPartInNextUpdate(TowerPart towerPart, bool countBrickLost)
	{
		_towerPartsToRemove.Add(new TowerPartRemoveStruct(towerPart, countBrickLost));
	}

	private void _OnTowerPartAdded(TowerPart towerPart)
	{
		if (towerPartAdded != null)
		{
			towerPartAdded(towerPart);
		}
	}

	private void _OnTowerPartRemoved(TowerPart towerPart, bool countBrickLost = true)
	{
		if (towerPartRemoved != null)
		{
			towerPartRemoved(towerPart, countBrickLost);
		}
	}

	private void _OnTowerPartSplash(TowerPart towerPart)
	{
		if (towerPartSplash != null)
		{
			towerPartSplash(towerPart);
		}
	}

	private Vector2 _CheckMinMaxX(Vector2 minMaxX, TowerPart towerPart, float heightFromTop, out bool success)
	{
		success = false;
		// A part qualifies only if its top lies above height minus heightFromTop. success is set
		// only when the part actually widens the range, which the first qualifying part always
		// does because the range starts at MaxValue/MinValue.
		if (towerPart.top > height - heightFromTop)
		{
			float width = towerPart.width;
			if (towerPart.x - width / 2f < minMaxX.x)
			{
				minMaxX.x = towerPart.x - width / 2f;
				success = true;
			}
			if (towerPart.x + width / 2f > minMaxX.y)
			{
				minMaxX.y = towerPart.x + width / 2f;
				success = true;
			}
		}
		
		return minMaxX;
	}

	private void _SetTowerPartRemoveChecker(TowerPartRemoveChecker value)
	{
		// Update calls the checker every frame, so null is rejected here.
		if (value == null)
		{
			throw new Exception("TowerPartRemoveChecker cannot be null");
		}
		_towerPartRemoveChecker = value;
	}

	private void _SetFloor(Floor value)
	{
		_floor	= value;
		// Height is recomputed at once so that it includes the new floor's top.
		_UpdateHeight();
	}

	private void _HandleTowerPartInitialized(WorldObject worldObject)
	{
		worldObject.init	-= _HandleTowerPartInitialized;
		_AddTowerPart(worldObject as TowerPart);
	}

	private void _HandleTowerPartSplash(TowerPart towerPart)
	{
		_OnTowerPartSplash(towerPart);
	}
}
