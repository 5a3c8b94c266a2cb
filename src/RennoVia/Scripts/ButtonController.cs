/*
 * Tracks the current game button through the static Instance set in Awake.
 */
using UnityEngine;

public enum ButtonType
{
    bulge
}

public class ButtonController : MonoBehaviour
{
    public static ButtonController Instance;

    public GameButton currentButton;

    private void Awake()
    {
        Instance = this;
    }
}
