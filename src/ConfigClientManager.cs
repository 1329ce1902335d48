/// <summary>
/// The client's settings.
/// </summary>
public static class ConfigClientManager
{
    public class Config
    {
        /// <summary>Cached asset bundles of an older version are downloaded again.</summary>
        public int versionAssets = 1;
    }

    public static Config ClientConfig = new Config();
}
