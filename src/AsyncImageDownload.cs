using UnityEngine;

/// <summary>
/// Head pictures by URL. They come from outside servers that can't be reached here, so the
/// texture gets a blank placeholder.
/// </summary>
public class AsyncImageDownload
{
    private static AsyncImageDownload instance = new AsyncImageDownload();

    public static AsyncImageDownload Instance
    {
        get { return instance; }
    }

    public void SetAsyncImage(string url, UITexture texture)
    {
        Texture image = new Texture();
        image.name = url;
        texture.mainTexture = image;
    }
}
