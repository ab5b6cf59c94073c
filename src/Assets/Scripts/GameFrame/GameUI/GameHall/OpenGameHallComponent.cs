/*
 * Opens the game hall panel when the scene starts, then destroys its own object.
 */
using UnityEngine;

namespace Assets.Scripts.GameFrame.GameUI.GameHall
{
    public class OpenGameHallComponent : MonoBehaviour
    {

        private void Start()
        {
            TSingleton<UIPanelManager>.Instance.ShowPanel<GameHallPanel>(true, true);
            Destroy(gameObject);
        }
    }
}
