/*
 * Storage record for one form draft: key value, model JSON, editor mode and save time, serialized
 * as JSON for browser storage.
 */
using ObraZo.Orca.UI.Common.EnumDefintion;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ObraZo.Orca.UI.Components.EditForm;

public class StateData
{
    public string Id { get; set; }

    public string Data { get; set; }

    public FormEditorModeEnum FormMode { get; set; }

    public DateTime LastSaved { get; set; }


    public string Serialize() => JsonSerializer.Serialize<StateData>(this);
}
