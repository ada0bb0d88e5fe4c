namespace ObraZo.Orca.UI.Components.Step
{
    /// <summary>
    /// A step that an AvMultiStep can hold and make active.
    /// </summary>
    public interface IAvStep
    {
    }
}
