using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Loads the art of a kind by name, from Resources/kind/name.
    /// </summary>
    public class AssetBundleManager
    {
        public enum AssetType
        {
            BlueBackground,
            Atlas
        }

        public T Load<T>(AssetType assetType, string name) where T : Object
        {
            return Resources.Load<T>(assetType + "/" + name);
        }
    }
}
