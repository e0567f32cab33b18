/*
 * On Awake, writes the application version into the UILabel on this object.
 */
using UnityEngine;

namespace GameEngine
{
    public class VersionViewer : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<UILabel>().text = Application.version;
        }
    }
}
