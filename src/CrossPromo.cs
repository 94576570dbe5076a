/*
 * Holds cross-promotion settings in a ScriptableObject asset that is loaded lazily from Resources
 * and cached in a static field. Static getters read the shared instance, so callers such as the
 * analytics object and item buttons need no reference to the asset.
 */
using UnityEngine;

public class CrossPromo : ScriptableObject
{
    public bool UseCrossPromo;

    // Runtime Settings
    public Color ColorTitleName;
   
    // Runtime Settings
    [SerializeField]
    private string _appId;

    private const string CrossPromoPath = "Resources";
    private const string CrossPromoAssetName = "CrossPromo";
    private const string CrossPromoAssetExtension = ".asset";
    

    private static CrossPromo instance;

    public static CrossPromo Instance
    {
        get
        {
            if (instance == null)
            {
                // The asset is found by name, so it must sit in a Resources folder and be named
                // CrossPromo; when it is absent, a fresh in-memory instance with default field
                // values is used instead and nothing is saved.
                instance = Resources.Load<CrossPromo>(CrossPromoAssetName);
                
                if (instance == null)
                {
                    // If not found, autocreate the asset object.
                    instance = CreateInstance<CrossPromo>();

                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Параметры выбранного таргета для анализа статистики
    /// </summary>
    public string AppId
    {
        get { return _appId; }
        set { _appId = value; }
    }

    // Публичные методы

    /// <summary>
    /// Получить параметры из CrossPromo  
    /// </summary>
    public static Color GetColorTitleName()
    {
        if (CrossPromo.Instance != null)
            return CrossPromo.Instance.ColorTitleName;

        return Color.black;
    }

    public static string GetAppIdStatic()
    {
        if (CrossPromo.Instance != null)
            return CrossPromo.Instance.AppId;

        return string.Empty;
    }

    public static bool GetUseCrossPromoStatic()
    {
        if (CrossPromo.Instance != null)
            return CrossPromo.Instance.GetUseCrossPromo();

        return false;
    }

    public static string GetCurrentPlatform()
    {
        return "1";
    }

    public bool GetUseCrossPromo()
    {
        return UseCrossPromo;
    }

}
