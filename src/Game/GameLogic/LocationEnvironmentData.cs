/*
 * Holds one location's look as a reusable asset: decor prefabs, ground materials, a weather
 * particle and a day number. GetGroundData chooses the under-construction or normal ground set
 * using a single flag.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LocationEnvironmentData : ScriptableObject
{
    [SerializeField] private List<GameObject> _environmentDecors;
    [SerializeField] private List<GameObject> _underConstructionDecors;

    [SerializeField] private Material _groundMaterial;
    [SerializeField] private Material _groundMaterialUnderConstruction;
    [SerializeField] private Material _groundMaterialEnvironment;

    [SerializeField] private WeatherParticle _weatherParticle;

    [SerializeField] private int _day;
    /// <summary>
    /// Drives every output of GetGroundData and is not exposed on its own.
    /// </summary>
    [SerializeField] private bool _underConstruction;


    public List<GameObject> EnvironmentDecors => _environmentDecors;
    public List<GameObject> UnderConstructionDecors => _underConstructionDecors;
    public Material GroundMaterial => _groundMaterial;
    public Material GroundMaterialUnderConstruction => _groundMaterialUnderConstruction;
    public Material GroundMaterialEnvironment => _groundMaterialEnvironment;
    public WeatherParticle WeatherParticle => _weatherParticle;
    public int Day => _day;

    public void GetGroundData(out Material groundMaterial, out List<GameObject> decors, out bool notRespond)
    {
        groundMaterial = _underConstruction ? _groundMaterialUnderConstruction : _groundMaterial;
        decors = _underConstruction ? _underConstructionDecors : _environmentDecors;
        // notRespond equals the under-construction flag, so a normal ground yields false together
        // with the normal material and decors.
        notRespond = _underConstruction;
    }
}
