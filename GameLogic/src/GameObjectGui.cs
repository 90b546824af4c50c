/*
 * Thin wrappers over scene objects. The base class holds the object and looks up its children. The
 * text and image variants fetch their UI component once, in the constructor, and then only set its
 * content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{
    /// <summary>
    /// A UI object found in the scene.
    /// </summary>
    public class GameObjectGui
    {
        public readonly GameObject GameObject;

        public GameObjectGui(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public GameObject GetChild(string name)
        {
            return RenderHelper.GetChild(GameObject, name);
        }

        public void SetActive(bool active)
        {
            GameObject.SetActive(active);
        }
    }

    public class TextGui : GameObjectGui
    {
        private readonly Text Text;

        public TextGui(GameObject gameObject)
            : base(gameObject)
        {
            // The object must carry a Text component; GetComponent returns null otherwise, and
            // SetText then throws.
            Text = gameObject.GetComponent<Text>();
        }

        public void SetText(string text)
        {
            Text.text = text;
        }
    }

    public class ImageGui : GameObjectGui
    {
        private readonly Image Image;

        public ImageGui(GameObject gameObject)
            : base(gameObject)
        {
            // The same rule holds for the Image component.
            Image = gameObject.GetComponent<Image>();
        }

        public void SetSprite(Sprite sprite)
        {
            Image.sprite = sprite;
        }
    }
}
