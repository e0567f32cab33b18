using UnityEngine;

namespace GameEngine
{
    /// <summary>
    /// Shows the scene's screens and windows by their object's name. A screen replaces the one
    /// shown; a window opens over them.
    /// </summary>
    public class UI : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] screens;
        [SerializeField]
        private BaseWindow[] windows;

        private static UI instance;

        void Awake()
        {
            instance = this;
        }

        public static void ShowScreen(string name)
        {
            foreach (var screen in instance.screens)
            {
                screen.SetActive(screen.name == name);
            }
        }

        /// <summary>
        /// keepOpen false closes the windows already open before the named one opens.
        /// </summary>
        public static T ShowWindow<T>(string name, bool keepOpen) where T : BaseWindow
        {
            T shown = null;
            foreach (var window in instance.windows)
            {
                if (window.name == name)
                    shown = (T)window;
                else if (!keepOpen)
                    window.Close();
            }
            shown.gameObject.SetActive(true);
            return shown;
        }
    }
}
