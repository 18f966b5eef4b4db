using UnityEngine;

public interface ISpellCollecterContainerInjectable : IInjectable
{
    void SetSpellCollecterContainer(GameObject spellCollecterContainer);
}
