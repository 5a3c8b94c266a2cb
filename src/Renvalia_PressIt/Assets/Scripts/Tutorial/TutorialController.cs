/*
 * Steps through inspector-ordered tutorial objects, hiding the current one and showing the next.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    [SerializeField] private List<GameObject> steps;

    private int currentStep;

    private void Awake()
    {
        Instance = this;
    }

    public void NextStep()
    {
        // After the last step currentStep equals the count, so a further call throws on this
        // index.
        steps[currentStep].SetActive(false);
        currentStep++;

        if (currentStep < steps.Count)
            steps[currentStep].SetActive(true);
    }
}
