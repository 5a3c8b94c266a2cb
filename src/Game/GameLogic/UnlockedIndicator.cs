using UnityEngine;

public class UnlockedIndicator : MonoBehaviour
{ 
    [SerializeField] private int _day;
    private bool _show;

    public void Show(int day)
    {
     
    }

    public void Hide()
    {

    }

    void Update()
    {
       
    }

    private void UpdateRotation()
    {

    }
}
