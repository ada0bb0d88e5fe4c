/*
 * Holds the class templates whose bracketed placeholders the Make methods replace, plus the
 * computed class and colour strings that rendering reads.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components.Viewer;

public partial class AvColorView : ComponentBase
{
    #region Construct
    private const string cContainerCss = "[CSSCLASS] [TIPCSSCLASS] [TIPFIXCLASS] [SIZECLASS]";
    private const string cItemCss = "av-color-view [MARGIN] [ACTIVE]";
    private const string cCircleCss = "av-color-view-circle [COLORCLASS]";
    #endregion

    #region Private Var
    private string containerCss = "";
    private string color = "";
    private string itemCss = "";
    private string circleCss = "";
    #endregion
}
