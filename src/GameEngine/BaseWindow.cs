using UnityEngine;

namespace GameEngine
{
    /// <summary>
    /// A window that UI.ShowWindow opens; its buttons close it.
    /// </summary>
    public class BaseWindow : MonoBehaviour
    {
        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
