using UnityEngine;

/// <summary>
/// This class manages share across social networks.
/// </summary>
public class SocialSharingManager
{
    /// <summary>
    /// Invokes native share dialog and all social medias available on device are visible.
    /// </summary>
    /// <param name="caption">Caption.</param>
    /// <param name="message">Message.</param>
    /// <param name="image">Image.</param>
    public static void ShowNativeShareDialog(string caption, string message, Texture2D image = null)
    {
        // A null image selects the text-only Android share intent. Both calls pass an empty string
        // as the last argument.
        if (image == null)
        {
            // Share only text
            AndroidSocialGate.StartShareIntent(caption, message, string.Empty);
        }
        else
        {
            // Share text with image
            AndroidSocialGate.StartShareIntent(caption, message, image, string.Empty);
        }
    }
}
