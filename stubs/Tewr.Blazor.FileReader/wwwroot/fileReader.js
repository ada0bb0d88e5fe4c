// Stand-in of Tewr.Blazor.FileReader's script: reads the files picked in an <input type="file">.
export function fileInfos(input) {
    return Array.from(input.files || []).map(f => ({ name: f.name, size: f.size, type: f.type, lastModified: f.lastModified }));
}

export async function readFile(input, index) {
    return new Uint8Array(await input.files[index].arrayBuffer());
}
