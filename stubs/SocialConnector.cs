// Stand-in for the SocialConnector plugin (the phone's share sheet): prints what would be shared
// and whether the image file exists.
using System;
using System.IO;

public static class SocialConnector
{
    public static void Share(string text, string url, string imagePath)
    {
        bool exists = !string.IsNullOrEmpty(imagePath) && File.Exists(imagePath);
        Console.WriteLine("[share] text: \"" + text + "\" url: \"" + url + "\" image: " + imagePath
            + (exists ? " (exists)" : " (missing)"));
    }
}
