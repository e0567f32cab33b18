/*
 * Touch area for one board column that passes presses, releases and drag-overs to Game, tagged
 * with its id, and stores its local position in Start.
 */
using UnityEngine;

namespace GameEngine
{
    public class Column : MonoBehaviour
    {
        public Game Game;
        public int id;

        public Vector3 Position;

        void Start()
        {
            Position = transform.localPosition;
        }

        public void OnPress(bool pressed)
        {
            if (pressed)
                Game.OnColDown(id);
            else
                Game.OnColUp();
        }

        void OnDragOver(GameObject go)
        {
            Game.OnColEnter(id);
        }

    }
}
