/*
 * Computes the layout values a column chart needs from its data items: the largest value, the top
 * of the value range, column and gap widths as percentages, and the height of each of five y-axis
 * bands. The calculation runs on initialization and again whenever ReDrawChart is called, while
 * ResetChart empties three chart elements through JavaScript and clears the calculated flag.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Globalization;

namespace ObraZo.Orca.UI.Components.Chart;

public partial class AvColumnChart<TType> where TType : struct {
	#region DI

	[Inject]
	private IJSRuntime JSRuntime { get; set; }

	#endregion DI

	#region Parameter

	[Parameter]
	public List<ColumnChartData<TType>> DataItems { get; set; }

	[Parameter] public string CssClass { get; set; }

	[Parameter]
	public int ChartHeight { get; set; } = 200;

	[Parameter]
	public bool ShowGrid { get; set; } = true;

	[Parameter]
	public bool ShowValue { get; set; } = true;

	[Parameter]
	public bool ShowLabel { get; set; } = true;

	[Parameter] public string ChartBackgroundCssClass { get; set; }
	[Parameter] public bool ShowGridInFrontOfChart { get; set; }

	[Parameter] public RenderFragment TitleTemplate { get; set; }
	[Parameter] public string Title { get; set; }
	[Parameter] public string TitleCssClass { get; set; } = "bg-light p-2 mb-2 h2 center";

	[Parameter] public RenderFragment FooterTemplate { get; set; }
	[Parameter] public string Footer { get; set; }
	[Parameter] public string FooterCssClass { get; set; } = "bg-light p-2 my-2";

	[Parameter] public string ColumnColor { get; set; } = "#0083ca";
	[Parameter] public string ColumnCssClass { get; set; } = "center";
	[Parameter] public string XAxisTitle { get; set; }
	[Parameter] public string XAxisTitleCssClass { get; set; } = "txt-muted txt-sm center mt-3";
	[Parameter] public string XAxisLabelCssClass { get; set; } = "center";
	[Parameter] public int XAxisLabelSnap { get; set; } = 1;

	[Parameter] public string ValueFormat { get; set; } = "0.00";
	[Parameter] public string ValueCssClass { get; set; } = "txt-sm";

	[Parameter] public int MaximumValue { get; set; }
	[Parameter] public bool UseMaxValueAsMaxRange { get; set; }

	#endregion Parameter

	#region Variables

	private double maxRange = 100;
	private double maxValue;
	private double colWidth = 1;
	private string columnWidth = "1";
	private string columnSeperator = "1";
	private string yaxisRangeHeight = "20";
	private bool isCalculated;

	#endregion Variables

	#region Init & Events

	protected override void OnInitialized() {
		CalculateChartView();
	}

	#endregion Init & Events

	#region Public Methods

	/// <summary>
	/// The three element ids are cleared one after another, and isCalculated is set to false only
	/// after all three calls finish.
	/// </summary>
	public async Task ResetChart() {
		await JSRuntime.InvokeVoidAsync("removeChilds", "av-colchart-container");
		await JSRuntime.InvokeVoidAsync("removeChilds", "av-colchart-xaxis");
		await JSRuntime.InvokeVoidAsync("removeChilds", "av-colchart-yaxis");
		isCalculated = false;
	}

	public void ReDrawChart() {
		CalculateChartView();
	}

	#endregion Public Methods

	#region Private Methods

	private void CalculateChartView() {
		if (DataItems != null) {
			if (DataItems?.Count > 0) {
				maxValue = Convert.ToDouble(DataItems.MaxBy(x => x.Value)!.Value);
			}
		}

		// The range is set before the null check, so with null data and MaximumValue 0 it becomes
		// 10, taken from a maxValue of 0.
		if (UseMaxValueAsMaxRange) {
			maxRange = maxValue;
		}
		else {
			maxRange = MaximumValue == 0 ? GetMaximumRange() : MaximumValue;
		}

		if (DataItems == null) {
			return;
		}

		// One extra slot is reserved. With 4 items, the column width is 20.00 and the separator is
		// 4.00. Invariant culture keeps the decimal point a dot.
		colWidth = 100.0 / (DataItems.Count + 1);
		columnWidth = colWidth.ToString("0.00", CultureInfo.InvariantCulture);
		columnSeperator = (colWidth / (DataItems.Count + 1)).ToString("0.00", CultureInfo.InvariantCulture);
		// Integer division splits the height into five bands, so 200 and 203 both give 40.00.
		yaxisRangeHeight = (ChartHeight / 5).ToString("0.00", CultureInfo.InvariantCulture);
		isCalculated = true;
	}

	/// <summary>
	/// Returns ten to the power of the digit count of the integer part, so 347.5 gives 1000.
	/// </summary>
	private double GetMaximumRange() {
		var x = ((int)maxValue).ToString();
		var i = x.Length;
		return Math.Pow(10, i);
	}

	#endregion Private Methods
}
