/// <summary>
/// Holds all chosen wizard models.
/// </summary>
public class ChosenWizardModels
{
    /// <summary>
    /// Fixed at four slots, and the same objects are kept for the program's lifetime.
    /// </summary>
    public static DataModelInt[] chosenWizardModels = new DataModelInt[] { new DataModelInt(true), new DataModelInt(true), new DataModelInt(true), new DataModelInt(true) };

    /// <summary>
    /// Resets all the chosen wizard models.
    /// </summary>
    public static void Reset()
    {
        foreach(DataModelInt model in ChosenWizardModels.chosenWizardModels)
        {
            // Resets the values in place, so references to these objects see the change.
            model.value = -1;
        }
    }
}
