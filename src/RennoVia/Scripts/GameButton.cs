/*
 * Tags a game object with a button type, bulge being the only one.
 */
using UnityEngine;

public class GameButton : MonoBehaviour
{
    public ButtonType buttonType;
}
