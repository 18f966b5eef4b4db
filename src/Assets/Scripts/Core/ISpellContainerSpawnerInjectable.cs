public interface ISpellContainerSpawnerInjectable : IInjectable
{
    void SetSpellContainerSpawner(SpellContainerSpawner spellContainerSpawner);
}
