using UnityEngine;

namespace GameLogic
{
    public interface IRender
    {
        void OnUpdate(float elapse);
    }

    /// <summary>
    /// Hands out the materials that items of one atlas share.
    /// </summary>
    public interface IMaterialStorage
    {
        Material GetSharedMaterial(string atlasName, bool monochrome);
    }

    public struct MaterialPair
    {
        public string AtlasName;
    }
}
