/*
 * Base for saveable models. Subclasses override Serialize, Deserialize and Clone, whose defaults
 * return null, do nothing and throw NotSupportedException.
 */
using System;
using System.Collections;

public abstract class AbstractSaveModel {
    protected AbstractSaveModel() { }

    public virtual Hashtable Serialize() {
        return null;
    }

    public virtual void Deserialize(Hashtable data) { }

    public virtual AbstractSaveModel Clone() {
        throw new NotSupportedException();
    }
}
