namespace ObraZo.Orca.UI.Components.Chart;

/// <summary>
/// One column of an AvColumnChart: its height value and the label under it.
/// </summary>
public class ColumnChartData<TType> where TType : struct
{
    public TType Value { get; set; }

    public string Label { get; set; }
}
