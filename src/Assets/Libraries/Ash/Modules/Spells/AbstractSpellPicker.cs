/*
 * Base for spell pickers that write the chosen spell name into the game model's SPELL string model
 * and raise complete through _OnComplete. A debug spell selection set in Settings replaces the
 * available spells passed in. Subclasses supply StartPicking, Stop and ForceEnd, whose base
 * versions do nothing.
 */
using System;
using UnityEngine;

public abstract class AbstractSpellPicker : ICleanup, IUpdatable {
    public event Action complete;

    protected string[] _availableSpells;
    protected DataModelString _spellModel;

    public AbstractSpellPicker(GameModel gameModel, string[] availableSpells) {
        if (Settings.debug.spellSelection != null) {
            availableSpells = Settings.debug.spellSelection;
        }
    
        _availableSpells = availableSpells;
        _spellModel = gameModel.GetDataModel<DataModelString>("SPELL");
        
        isPicking = false;
    }

    public bool isPicking {
        get;
        protected set;
    }

    public virtual void Cleanup() {
    }

    public virtual void Update() {
    }
    
    public virtual void StartPicking() {
    }

    public virtual void Stop() {

    }

    public virtual void ForceEnd() {

    }

    protected void _OnComplete() {
        if (complete != null) {
            complete();
        } 
    }
}
