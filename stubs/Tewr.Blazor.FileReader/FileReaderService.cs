// Stand-in of the Tewr.Blazor.FileReader package, which no registry serves: the part of its API the
// client calls, reading the files of an <input type="file"> through wwwroot/fileReader.js.
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Tewr.Blazor.FileReader;

/// <summary>
/// Only part of the package's API is imitated here, and nothing in this file shows what is left
/// out.
/// </summary>
public interface IFileReaderService
{
    IFileReaderRef CreateReference(ElementReference element);
}

public interface IFileReaderRef
{
    Task<IEnumerable<IFileReference>> EnumerateFilesAsync();
}

public interface IFileReference
{
    Task<IFileInfo> ReadFileInfoAsync();

    Task<Stream> OpenReadAsync();
}

public interface IFileInfo
{
    string Name { get; }

    long Size { get; }

    string Type { get; }

    long LastModified { get; }
}

public static class FileReaderServiceExtensions
{
    public static IServiceCollection AddFileReaderService(this IServiceCollection services)
        => services.AddScoped<IFileReaderService, FileReaderService>();
}

internal class FileReaderService(IJSRuntime jsRuntime) : IFileReaderService
{
    private Task<IJSObjectReference>? module;

    // The script is imported on first use, so the host page needs no script tag for it.
    internal Task<IJSObjectReference> Module => module ??= jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/Tewr.Blazor.FileReader/fileReader.js").AsTask();

    public IFileReaderRef CreateReference(ElementReference element) => new FileReaderRef(this, element);
}

internal class FileReaderRef(FileReaderService service, ElementReference element) : IFileReaderRef
{
    public async Task<IEnumerable<IFileReference>> EnumerateFilesAsync()
    {
        var module = await service.Module;
        var infos = await module.InvokeAsync<FileInfo[]>("fileInfos", element);
        return infos.Select((info, index) => (IFileReference)new FileReference(service, element, index, info)).ToList();
    }
}

internal class FileReference(FileReaderService service, ElementReference element, int index, FileInfo info) : IFileReference
{
    public Task<IFileInfo> ReadFileInfoAsync() => Task.FromResult<IFileInfo>(info);

    public async Task<Stream> OpenReadAsync()
    {
        var module = await service.Module;
        // This stub gets the whole file as one byte array in a single interop call before it hands
        // back a stream. The package's stream instead reads the file from the browser in buffered
        // parts as the caller reads.
        return new MemoryStream(await module.InvokeAsync<byte[]>("readFile", element, index), false);
    }
}

internal class FileInfo : IFileInfo
{
    public string Name { get; set; } = "";

    public long Size { get; set; }

    public string Type { get; set; } = "";

    public long LastModified { get; set; }
}
