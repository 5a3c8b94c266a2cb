/*
 * Tracks level completion as the collected share of all registered junk weight, held in static
 * state. Weight is registered with AddToJunkCounter; pickups reported through OnCollected
 * recompute progress and notify listeners, and the completion callback fires when progress reaches
 * the checkpoint fraction. Reset clears it for the next level.
 */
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
	private static float _checkPointPercent = 0.75f;
	private static float _progress;

	public static float Progress
	{
		get => _progress;
	}

	public static int ProgressPrecent
	{
		// Truncates, so a progress of 0.759 gives 75.
		get => (int)(Progress * 100);
	}

    public static float CheckPointPercent => _checkPointPercent;

    public static bool IsComplete => _complete;

    public static void AddToJunkCounter(float weight)
    {
		_allJunkWeight += weight;
	}

	public static void OnCollected(float weight, bool calculateProgress = true)
	{
		_collectedJunkWeight += weight;

		if (!calculateProgress)
			return;

		_progress = CalcProgress();
		onProgressUpdate?.Invoke(_progress);

		// Completion fires at the checkpoint fraction, not at full collection, and only once until
		// Reset.
		if (_complete || _progress < _checkPointPercent)
			return;

		_complete = true;
		onProgressComplete?.Invoke();
	}

	private static float CalcProgress()
	{
		return _allJunkWeight > 0f ? Mathf.Clamp01(_collectedJunkWeight / _allJunkWeight) : 0f;
	}

	public static void Reset()
	{
		_allJunkWeight = 0f;
		_collectedJunkWeight = 0f;
		_progress = 0f;
		_complete = false;
    }
}
