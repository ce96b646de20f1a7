// Stand-in for the NativeShare plug-in (the device's share sheet): prints what would be shared.
using System;

public static class NativeShare
{
    public static void ShareScreenShotWithText(string subject, string text, string url, string title, float delay)
    {
        Console.WriteLine(string.Format("Share: screenshot with \"{0}\" \"{1}\" {2} \"{3}\"", subject, text, url, title));
    }
}
