using UnityEngine;

public static class LevelProgress
{
	public delegate void OnProgressUpdate(float progress);
	public static OnProgressUpdate onProgressUpdate;

	public delegate void OnProgressComplete();
	public static OnProgressComplete onProgressComplete;

	private static float _allJunkWeight;
	private static float _collectedJunkWeight;
	private static bool _complete;
	private static float _checkPointPercent;
	private static float _progress;

	public static float Progress
	{
		get => _progress;
	}

	public static int ProgressPrecent
	{
		get => (int)(Progress * 100);
	}

    public static float CheckPointPercent => _checkPointPercent;

    public static bool IsComplete => _complete;

    public static void AddToJunkCounter(float weight)
    {

	}

	public static void OnCollected(float weight, bool calculateProgress = true)
	{

	}

	private static float CalcProgress()
	{
		return 0f;
	}

	public static void Reset()
	{

    }
}
