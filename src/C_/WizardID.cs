/// <summary>
/// Ids of the wizards (the prefabs WIZARD_0 to WIZARD_7).
/// </summary>
public class WizardID
{
	public static readonly int[] ALL = { 0, 1, 2, 3, 4, 5, 6, 7 };
}
