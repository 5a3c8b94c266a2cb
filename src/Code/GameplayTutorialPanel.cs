/*
 * Exposes the inspector-set start button tutorial object and activates whichever object
 * ActivateButton is given.
 */
using UnityEngine;

public class GameplayTutorialPanel : MonoBehaviour
{
    [SerializeField] private GameObject startBtnTutor;

    public GameObject StartBtnTutor => startBtnTutor;

    public void ActivateButton(GameObject button)
    {
        button.SetActive(true);
    }
}
