// Stand-in for Services.API.ShareAPI, the Android share sheet: it prints what would be shared.
using UnityEngine;

namespace Services.API
{
    public static class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture)
        {
            UnityEngine.Debug.Log("Share \"" + title + "\": " + message
                + (texture != null ? " with a " + texture.width + "x" + texture.height + " image" : ""));
        }
    }
}
