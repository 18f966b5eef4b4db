/*
 * Base for brick modifiers: SetBrick injects the brick before Apply, subclasses raise complete
 * through _OnComplete, and Update, FixedUpdate and Cleanup do nothing by default.
 * modifiersToRemove stays null unless a subclass passes types.
 */
using System;

public abstract class AbstractBrickModifier : IBrickInjectable, IFixedUpdatable {
	public event Action<AbstractBrickModifier>				complete;

	public Type[]					modifiersToRemove {
		get;
		private set;
	}
	protected Brick					_brick {
		get;
		private set;
	}

	public AbstractBrickModifier(Type[] modifiersToRemoveIn = null) {
		modifiersToRemove = modifiersToRemoveIn;
	}


	public virtual void Cleanup() {

	}

	public abstract void Apply();

	public abstract AbstractBrickModifier Clone();
	
	public virtual void Update() {
		
	}

	public virtual void FixedUpdate() {
		
	}

	public void SetBrick(Brick brick) {
		_brick = brick;
	}

	protected void _OnComplete() {
		if(complete != null) {
			complete(this);
		}
	}
}
