using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After the brick's first collision, it and every brick it touches are reparented under one shared
/// "IvyCluster" rigidbody. Clusters already touching are merged into this one.
/// </summary>
public class IvyBrickModifier : AbstractBrickModifier, IGameStatsInjectable, IInjectable, ITowerInjectable
{
	//-------------------------------------------------------------------------
	public IvyBrickModifier() : base(null)
	{
	}
	//-------------------------------------------------------------------------
	public List<IvyChildBrickModifier> children;
	//-------------------------------------------------------------------------
	private bool _fallingApart;
	private Tower _tower;
	private GameObject _ivyCluster;
	private Rigidbody2D _rigidBody;
	private int _framesSinceCollision;
	private GameStats _gameStats;
	private bool _collided;
	//-------------------------------------------------------------------------
	private AudioEffect _audioEffect;
	//-------------------------------------------------------------------------
	private ObjectDestroyedChecker _objectDestroyedChecker;
	//-------------------------------------------------------------------------
	public Brick brick
	{
		get
		{
			return _brick;
		}
	}
	//-------------------------------------------------------------------------
	public bool solid
	{
		get
		{
			// Solid means the cluster body is kinematic. Without a cluster it reads false and
			// writes are ignored.
			return _rigidBody != null ? _rigidBody.isKinematic : false;
		}

		set
		{
			if (_rigidBody != null)
			{
				_rigidBody.isKinematic = value;
			}
		}
	}
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		if (_audioEffect != null)
		{
			_audioEffect.Cleanup();
		}

		if (_brick != null)
		{
			_brick.collisionEnter -= _HandleBrickCollided;
			_brick.modifierApply -= _HandleModifierApply;
		}

		if (_objectDestroyedChecker != null)
		{
			_objectDestroyedChecker.objectDestroyed -= _HandleBrickDestroyed;
		}

		// Cleanup always ends by breaking the cluster apart.
		FallApart();
	}
	//-------------------------------------------------------------------------
	public void FallApart(IvyChildBrickModifier originatingChild = null)
	{
		// Runs once. Removing each child below calls back here through the child's Cleanup, and
		// this flag stops that call.
		if (_fallingApart)
		{
			return;
		}

		_fallingApart = true;

		// Nothing to undo if the ivy never spread.
		if (_ivyCluster != null)
		{
			// Walks a snapshot of children taken before any child modifier is removed.
			IvyChildBrickModifier[] array = children.ToArray();
			for (int i = 0; i < array.Length; i++)
			{
				IvyChildBrickModifier child = array[i];
				// The child that started the break-up stays where it is. All others move to the
				// cluster's parent. Every child gets its rigidbody back and loses its child
				// modifier.
				if (originatingChild == null || child != originatingChild)
				{
					// Remove it
					child.brick.SetParent(_ivyCluster.transform.parent);
				}
				child.brick.RemoveParentRigidbody();
				child.brick.RestoreRigidBody();
				child.brick.RemoveModifier(child);
			}

			if (_rigidBody != null)
			{
				GameObject.Destroy(_rigidBody);
				_rigidBody = null;
			}
		}
	}
	//-------------------------------------------------------------------------
	public override void Apply()
    {
		// Start watching for collisions if we have a Brick resource
		if (brick.hasGameObject)
        {
			// Subscribed only once, and dropped after the first collision.
			_brick.collisionEnter += _HandleBrickCollided;

			// Watch for our Brick being destroyed
			_objectDestroyedChecker = brick.gameObject.AddComponent<ObjectDestroyedChecker>();
			_objectDestroyedChecker.objectDestroyed += _HandleBrickDestroyed;

			// Add growing ivy part immediately
			_brick.AddChild(new BrickChildStruct(_brick.resourceId + "_IVY", true, true));

            // Ivy growing sound
            _audioEffect = new RandomAudioEffect(new string[] { "SFX_IVY_1",
                                    "SFX_IVY_2",
                                    "SFX_IVY_3",
                                    "SFX_IVY_4" }, 1f, 0f, 0.95f, 1.05f, false, false, true, true);
			_audioEffect.Start();
		}

		// Completes immediately. Bricks without a game object get neither ivy nor sound.
		_OnComplete();
    }
	//-------------------------------------------------------------------------
	public override void Update()
    {
		// Follow up to the last frame after the collision to collect all bricks
		if (_framesSinceCollision == 1)
        {
			// The collision sets _collided, the next Update counts to 1 and the Update after
			// spreads. The counter stops at 2, so _SpreadIvy runs once.
			_SpreadIvy();
        }

		if (_collided && _framesSinceCollision < 2)
        {
			_framesSinceCollision++;
        }
	}
	//-------------------------------------------------------------------------
	public void SetTower(Tower tower)
	{
		_tower = tower;
	}
	//-------------------------------------------------------------------------
	public void SetGameStats(GameStats gameStats)
	{
		_gameStats = gameStats;
	}
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
    {
		return new IvyBrickModifier();
    }
	//-------------------------------------------------------------------------
	private void _SpreadIvy()
	{
		// Reset children
		children = new List<IvyChildBrickModifier>();

		// Get the Bricks that this Brick is now touching
		var touchingTowerParts = _tower.GetTowerPartsTouching(_brick);

		// The children list is rebuilt from scratch on every spread.
		_ivyCluster = new GameObject();
		_ivyCluster.name = "IvyCluster";
		_ivyCluster.transform.SetParent(_brick.parent);
		_ivyCluster.transform.localPosition = new Vector3(_brick.x, _brick.y, 0f);
		_rigidBody = _ivyCluster.AddComponent<Rigidbody2D>();

		if (_brick.solid)
		{
			// Any solid member makes the whole cluster kinematic.
			_rigidBody.isKinematic = true;
		}

		// The source brick's child has distance 0 and no graphic, because Apply already added its
		// ivy.
		IvyChildBrickModifier childIvyBrickModifier = new IvyChildBrickModifier(this, 0f, false);
		children.Add(childIvyBrickModifier);

		// Each newly joined brick goes through the same steps: drop its own bodies, attach the
		// cluster body, reparent, apply the child modifier.
		_brick.RemoveRigidBodies();
		_brick.AddParentRigidBody(_ivyCluster.GetComponent<Rigidbody2D>());
		_brick.SetParent(_ivyCluster.transform);

		_brick.ApplyModifier(childIvyBrickModifier);

		// For each one, convert all targets to Ivy Bricks
		foreach (TowerPart towerPart in touchingTowerParts)
		{
			if(towerPart == _brick)
            {
				// Skip this one
				continue;
            }

			// Only include bricks
			if (towerPart is Brick)
			{
				Brick targetBrick = (Brick)towerPart;

				// Check if it's already connected
				childIvyBrickModifier = targetBrick.GetModifier<IvyChildBrickModifier>();

				// An existing child modifier means the brick already belongs to some cluster.
				if (childIvyBrickModifier == null)
				{
					// This is a new brick, add it to our list and combine into our rigidbody
					float deltaX = targetBrick.x - _brick.x;
					float deltaY = targetBrick.y - _brick.y;

					// Each joining brick adds its mass to the cluster body.
					_rigidBody.mass += targetBrick.mass;

					// The distance becomes the child's graphic delay. A brick 5 units away shows
					// ivy after 0.5 s.
					childIvyBrickModifier = new IvyChildBrickModifier(this, Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY));
					children.Add(childIvyBrickModifier);

					targetBrick.RemoveRigidBodies();
					targetBrick.AddParentRigidBody(_ivyCluster.GetComponent<Rigidbody2D>());
					targetBrick.SetParent(_ivyCluster.transform);
					targetBrick.ApplyModifier(childIvyBrickModifier);

					if (targetBrick.solid)
					{
						_rigidBody.isKinematic = true;
					}
				}
				else
				{
					// This brick is already connected, get its parentIvyBrickModifier and mix the data together
					IvyBrickModifier oldIvyBrickModifier = childIvyBrickModifier.parentIvyBrickModifier;

					// Don't include bricks that are already on our rigidbody
					if (oldIvyBrickModifier == this)
					{
						// Bricks already in this cluster are skipped.
						continue;
					}

					// All children of the other cluster move here and have their parent swapped.
					// Clearing that list before removing its modifier means its FallApart finds no
					// children and only destroys its emptied rigidbody.
					for (int j = 0; j < oldIvyBrickModifier.children.Count; j++)
					{
						IvyChildBrickModifier child = oldIvyBrickModifier.children[j];
						children.Add(child);

						// Swap the parent, add it to our rigidbody
						child.parentIvyBrickModifier = this;

						child.brick.SetParent(_ivyCluster.transform);
						child.brick.AddParentRigidBody(_ivyCluster.GetComponent<Rigidbody2D>());

						if (child.brick.solid)
						{
							_rigidBody.isKinematic = true;
						}
					}

					// Add mass from old rigid body
					_rigidBody.mass += oldIvyBrickModifier._rigidBody.mass;

					// Clear out all the old brick referneces
					oldIvyBrickModifier.children.Clear();

					// Remove the old Ivy Modifier list
					oldIvyBrickModifier.brick.RemoveModifier(oldIvyBrickModifier);
				}
			}
		}

		// Track the largest number of connected ivy bricks
		if (_gameStats != null)
		{
			// Records the largest cluster size seen so far.
			_gameStats.maxIvyBricksConnected.value = Mathf.Max(_gameStats.maxIvyBricksConnected.value, children.Count);
		}

		// Play the ivy audio again
		_audioEffect.Start();

		// From now on, every modifier applied to the brick rechecks whether the cluster must
		// become kinematic.
		_brick.modifierApply += _HandleModifierApply;
	}
	//-------------------------------------------------------------------------
	private void _HandleBrickCollided(Brick obj, Collision2D collision)
	{
		// Wait one more frame before processing the collection of attached bricks
		_brick.collisionEnter -= _HandleBrickCollided;
		_collided = true;
	}

	//-------------------------------------------------------------------------
	private void _HandleModifierApply(AbstractBrickModifier modifier)
    {
		// Only switches to kinematic, never back.
		if (_rigidBody != null && _brick.solid)
		{
			_rigidBody.isKinematic = true;
		}
    }
	//-------------------------------------------------------------------------
	private void _HandleBrickDestroyed()
    {
		// Remove our observer component
		_objectDestroyedChecker.objectDestroyed -= _HandleBrickDestroyed;
		// Destroys the observer and the cluster without calling FallApart.
		GameObject.Destroy(_objectDestroyedChecker);

		// Remove the rigidbody
		if (_ivyCluster != null)
		{
			GameObject.Destroy(_ivyCluster);
			_ivyCluster = null;
		}
	}
}
