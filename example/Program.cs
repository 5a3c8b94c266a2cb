/*
 * Drives one run: loads the first scene, steps one second and logs the crane's position and
 * heading. It then drags, logs again and steps two more seconds. Last, it prints the active
 * panels, saved day, levels, money text, crane load and joystick movement.
 */
using System;
using System.Linq;
using UnityEngine;

// The start: builds the game's first scene, runs a few seconds of frames with one drag on the screen,
// and prints what the game shows.
public static class Program
{
    public static void Main()
    {
        FirstScene.Load();
        EngineHost.Run(1f);
        // The same Transform is read before and after the drag, so the two lines compare one
        // object.
        var crane = FirstScene.Crane.transform;
        Console.WriteLine($"Crane before the drag: at {crane.position}, heading {crane.eulerAngles.y:0} degrees");

        // The drag moves 300 right and 400 up, 500 in length.
        EngineHost.Drag(new Vector2(540, 900), new Vector2(840, 1300), 20);
        Console.WriteLine($"Crane after the drag: at {crane.position}, heading {crane.eulerAngles.y:0} degrees");
        EngineHost.Run(2f);

        // GameObject.Find only returns active objects, so only the panels active at this point are
        // listed.
        var panel = new[] { "StartPanel", "GameplayPanel", "UpgradePanel", "GameOverPanel", "SceneLoadingPanel", "DayCompletePanel", "EndPanel" }
            .Where(x => GameObject.Find(x) != null);
        Console.WriteLine($"Active panel: {string.Join(", ", panel)}");
        // Day prints the stored value itself, one more than GameController's currentDayIndex.
        Console.WriteLine($"Day: {PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay)}, level: {LevelManager.Instance.CurrentLevel} (location {LevelController.Instance.CurrentLevel()})");
        Console.WriteLine($"Money text: '{GameObject.Find("MoneyText").GetComponent<TMPro.TextMeshProUGUI>().text}'");
        Console.WriteLine($"Crane weight: {FirstScene.Crane.CraneModel.currentWeight} / {FirstScene.Crane.CraneModel.maxKgLimit} kg");
        Console.WriteLine($"Joystick drag: {GameManager.Instance.MovementManager.horizontalMovement}, {GameManager.Instance.MovementManager.verticalMovement}");
    }
}
