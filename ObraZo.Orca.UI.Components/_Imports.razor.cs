/*
 * Declares an empty component type in the components root namespace.
 */
using Microsoft.AspNetCore.Components;

namespace ObraZo.Orca.UI.Components;

public class _Imports : ComponentBase
{
}
