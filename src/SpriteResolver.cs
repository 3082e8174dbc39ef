using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

/// <summary>
/// Attached as a component on every GameObject that contains a sprite
/// </summary>
[ExecuteInEditMode]
public class SpriteResolver : MonoBehaviour
{
    /// <summary>
    /// Scale Factor which is used in the mobile platform to load HD or SD assets
    /// </summary>
    public static float scaleFactor = 2.0f;

    /// <summary>
    /// The name of the sprite being loaded. This corresponds to the sprite name
    /// found under one of the multiple resolutions. For example:
    /// "ship"
    /// </summary>
    public string spriteName;

    /// <summary>
    /// The path to the resources containing the assets/multi-resolution assets
    /// </summary>
    public string assetPath;

    ///<summary> 
    /// A collection of the various high-resolution potential assets, each
    /// matching a resolution in the settings if handled correctly in Photoshop
    ///</summary>
    public List<SpriteResolution> resolutions;

    // Handle to the spriteRenderer
    private SpriteRenderer spriteRenderer;

    private Image imageRenderer;

    /// <summary>
    /// Safety check to pre-initialize lists
    /// </summary>
    public void Preinitialize()
    {
        if (resolutions == null)
        {
            resolutions = new List<SpriteResolution>();
        }
    }

    /// <summary>
    /// Called by Unity when the GameObject is created to find the available SpriteRenderers
    /// </summary>
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        imageRenderer = GetComponent<Image>();

        // If the list of high-resolution overrides is less than 1, let's not bother wasting
        // time to find them, we'll keep our original single resolution.
        if (resolutions != null && resolutions.Count > 0)
        {
            // Only the serialized resolutions are consulted; with none, the sprite already
            // assigned in the scene stays as is.
            Load(GetResolution());
        }
    }

    /// <summary>
    /// Reloads the selected resolution
    /// </summary>
    /// <param name="resolution">Resolution.</param>
    private void Load(SpriteResolution resolution)
    {
        Sprite sprite = GetSprite(resolution);

        if (sprite == null)
        {
            Debug.LogError(string.Format("The sprite {0} doesn't exist", spriteName));
        }

        // A null sprite is still assigned, blanking the renderer rather than keeping the old
        // sprite.
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
        }

        if (imageRenderer != null)
        {
            imageRenderer.sprite = sprite;
        }
    }

    /// <summary>
    /// Gets the appropriate resolution
    /// </summary>
    /// <returns>The resolution.</returns>
    private SpriteResolution GetResolution()
    {
        // Editor and desktop builds always use scale 2, ignoring scaleFactor; only mobile players
        // read it.
        if (Application.isEditor || !Application.isMobilePlatform)
        {
            // Hack to just force it to be HD
            return GetResolution(2.0f);
        }
        else
        {
            return GetResolution(SpriteResolver.scaleFactor);
        }
    }

    /// <summary>
    /// Gets the resolution based on scale
    /// </summary>
    /// <returns>The resolution.</returns>
    /// <param name="scale">Scale.</param> the desired scale
    /// <param name="fallback">If set to <c>true</c> fallback.</param>
    public SpriteResolution GetResolution(float scale, bool fallback = true)
    {
        // Matching uses exact float equality, so a resolution must be stored with exactly 1.0 or
        // 2.0 to be found.
        for (int i = 0; i < resolutions.Count; i++)
        {
            if (resolutions [i].scale == scale)
            {
                return resolutions [i];
            }
        }

        // With fallback, the first list entry is used whatever its scale; an empty list returns
        // null.
        if (fallback && resolutions.Count > 0)
        {
            Debug.LogError(string.Format("The sprite {0} doesn't exist at scale {1}, falling back to scale {2}", spriteName, scale, resolutions [0].scale));
            return resolutions [0];
        }

        return null;
    }

    /// <summary>
    /// Gets the sprite based on the resolution provided
    /// </summary>
    /// <returns>The sprite.</returns>
    private Sprite GetSprite(SpriteResolution resolution)
    {
        if (resolution == null)
        {
            return null;
        }

        // Generate the unique path for the asset
        string path = assetPath + resolution.suffix;

        // Loading the sprite without atlas will make several copies, so
        // instead we'll use Resources.LoadAll to load the entire atlas
        // as sprites. This will return the single instance of loaded Sprite resources
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);

        if (sprites == null || sprites.Length < 1)
        {
            Debug.LogError("No sprite assets can be found at the path " + path + ". Please be sure to reprocess sprites");
            return null;
        }

        // If no name matches, null is returned even though the atlas loaded, and Load then logs an
        // error and clears the renderer.
        Sprite needSprite = null;

        // Go through the entire atlas of sprites loaded and find the one with the asset name containing our sprite name
        for (int i = 0; i < sprites.Length; i++)
        {
            // The name of the sprite is the source filename + suffix (ex: ship_hd)
            // which is automatically generated when reprocessing sprites
            string spriteNameWithRes = spriteName + resolution.suffix;

            // ex: name = ship, suffix = _hd, will find ship_hd asset
            if (spriteNameWithRes == sprites [i].name)
            {
                // Found the sprite for this current resolution
                needSprite = sprites [i];
                break;
            }
        }

        return needSprite;
    }

    /// <summary>
    /// Force sprite to load as HD asset
    /// </summary>
    public void ForceHD()
    {
        // No fallback here, so a missing scale 2 entry leads to a null sprite being loaded.
        Load(GetResolution(2.0f, false));
    }

    /// <summary>
    /// Force sprite to only load as SD asset
    /// </summary>
    public void ForceSD()
    {
        Load(GetResolution(1.0f, false));
    }
}

/// <summary>
/// This class is serialized with the inspector, and is used to store the individual interpretations of a sprite.
/// The idea is that based on a particular per-platform per-resolution setting, a different override can be
/// selected  and loaded up for a particular platform/resolution.
/// </summary>
[System.Serializable]
public class SpriteResolution
{
    ///<summary>Suffix appended to the sprite names when exporting</summary>
    public string suffix;

    ///<summary>The scale at which this resolution asset would be selected from</summary>
    public float scale = 1.0f;
}
