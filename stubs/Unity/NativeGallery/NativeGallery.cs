// Stand-in for the NativeGallery plugin: the phone's gallery is a device, so a pick hands the
// callback the path in the setting GALLERY_IMAGE, or null (cancelled) when it is unset.
using System;

public static class NativeGallery
{
    public delegate void MediaPickCallback(string path);

    public static void GetImageFromGallery(MediaPickCallback callback, string title, string mime, int maxSize)
    {
        string path = Environment.GetEnvironmentVariable("GALLERY_IMAGE");
        callback(string.IsNullOrEmpty(path) ? null : path);
    }
}
