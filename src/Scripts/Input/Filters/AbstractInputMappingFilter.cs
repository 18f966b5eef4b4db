/*
 * Base for filters that rewrite an action id and value after mapping. The default clears both, so
 * overrides must set both out values themselves.
 */
using UnityEngine;

public abstract class AbstractInputMappingFilter{ 
    public AbstractInputMappingFilter(){}

    public virtual void Filter(AbstractInputMethod inputMethod, string controllerIdIn, string actionIdIn, float valueIn, out string actionId, out float value){
        actionId = string.Empty;
        value = 0f;
    }
}
