/*
 * Asset created in the editor that holds a location's display name and icon, exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu]
public class Location : ScriptableObject
{
	[SerializeField] private string _name;
	[SerializeField] private Sprite _locationIcon;

	public string Name => _name;
	public Sprite LocationIcon => _locationIcon;
}
